/*
 * Holds the armor, power and speed values of a robot or part, and turns them into an integer rank.
 * The rank divides armor and power by two factors and multiplies speed by a third. Each factor has
 * a default that is replaced by the matching item quantity from Globals.virtualItems whenever it
 * is available. The constructors and every arithmetic operator build a new APS, so the factors are
 * read again each time an APS is created. The rank is recalculated on every read.
 */
using UnityEngine;
using System;
using ZalreLia.PricingTool;

[Serializable]
public class APS
{
	[SerializeField]
	private	float	armor;
	[SerializeField]
	private	float	power;
	[SerializeField]
	private	float	speed;
	[SerializeField]
	private int rank;

	/// <summary>
	/// These defaults apply when Globals.virtualItems is null or has no item with the matching
	/// name.
	/// </summary>
	private int armorFact = 25;
	private int powerFact = 2;
	private int criticalFact = 4;

	public	static	float MaxArmor = 10000f;
	public	static	float MaxPower = 1000f;
	public	static	float MaxSpeed = 100f;
	public	static	float AvgBaseDamageByHit = 8f;

	public APS()
	{
		UpdateMultiplierValues();
	}

	public APS(float a, float p, float s)
	{
		armor = a;
		power = p;
		speed = s;
		UpdateMultiplierValues();
		// Armor and power are floats divided by ints, so the division is in floats. With the
		// defaults, armor 500, power 100 and speed 10 give 20 + 50 + 40 = 110.
		rank = Mathf.RoundToInt(armor / armorFact + power / powerFact + speed * criticalFact);
	}

	public APS(APS aps)
	{
		armor = aps.Armor;
		power = aps.Power;
		speed = aps.Speed;
		UpdateMultiplierValues();
		rank = Mathf.RoundToInt(armor / armorFact + power / powerFact + speed * criticalFact);
	}

	private void UpdateMultiplierValues()
	{
		if (Globals.virtualItems != null)
		{
			Item item = Globals.virtualItems.GetItem("ARMOR_FACTOR");
			if (item != null)
			{
				armorFact = item.Quantity;
			}
			Item item1 = Globals.virtualItems.GetItem("POWER_FACTOR");
			if (item1 != null)
			{
				powerFact = item1.Quantity;
			}
			Item item2 = Globals.virtualItems.GetItem("CRITICAL_FACTOR");
			if (item2 != null)
			{
				criticalFact = item2.Quantity;
			}
		}
	}

	public	float Armor
	{
		get
		{
			return armor;
		}
	}

	public	float Power
	{
		get
		{
			return power;
		}
	}

	public	float Speed
	{
		get
		{
			return speed;
		}
	}

	public int Rank
	{
		get
		{
			// The rank is recomputed on every read, so a serialized rank that no longer matches
			// the fields is never returned.
			rank = Mathf.RoundToInt(armor / armorFact + power / powerFact + speed * criticalFact);
			return rank;
		}
	}

	public static APS operator+(APS aps1, APS aps2)
	{
		return new APS(aps1.armor + aps2.armor, aps1.power + aps2.power, aps1.speed + aps2.speed);
	}

	public static APS operator-(APS aps1, APS aps2)
	{
		return new APS(aps1.armor - aps2.armor, aps1.power - aps2.power, aps1.speed - aps2.speed);
	}


	/// <summary>
	/// The product is taken field by field, not as a dot product.
	/// </summary>
	public static APS operator*(APS aps1, APS aps2)
	{
		return new APS(aps1.armor * aps2.armor, aps1.power * aps2.power, aps1.speed * aps2.speed);
	}

	public static APS operator*(APS aps, float x)
	{
		return new APS(aps.armor * x, aps.power * x, aps.speed * x);
	}

	public static APS operator *(float x, APS aps)
	{
		return new APS(aps.armor * x, aps.power * x, aps.speed * x);
	}

	public override string ToString()
	{
		return string.Concat(
			armor,
			", ",
			power,
			", ",
			speed
		);
	}
}
