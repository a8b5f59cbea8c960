/*
 * Holds one possible gacha result: a card type, item and sub-item names, a quantity kept as an
 * ObscuredInt, and a float probability. A copy constructor duplicates all five fields into a new
 * card.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GachaCard
{		
	private eCardType cardType;
	private string item;
	private string subItem;
	private ObscuredInt qty;
	private float probability;

	public GachaCard ()
	{
	}

	/// <summary>
	/// Reads each field of card directly, so card must not be null.
	/// </summary>
	public GachaCard (GachaCard card)
	{
		cardType = card.cardType;
		item = card.item;
		subItem = card.subItem;
		qty = card.qty;
		probability = card.probability;
	}

	public eCardType CardType {
		get {
			return cardType;
		}
		set {
			cardType = value;
		}
	}

	public string Item {
		get {
			return item;
		}
		set {
			item = value;
		}
	}

	public string SubItem {
		get {
			return subItem;
		}
		set {
			subItem = value;
		}
	}

	public ObscuredInt Qty {
		get {
			return qty;
		}
		set {
			qty = value;
		}
	}

	public float Probability {
		get {
			return probability;
		}
		set {
			probability = value;
		}
	}
}
