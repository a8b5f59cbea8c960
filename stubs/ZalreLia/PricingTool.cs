// Stand-in for the company SDK's pricing tool (ZalreLia.PricingTool): the priced items the game reads,
// filled by PluginsManager from Resources/ZalreLia/pricing_items.json.
using System.Collections.Generic;

namespace ZalreLia.PricingTool
{
	public class Item
	{
		public string Id;
		public string Name;
		public string Category;
		public int Order;
		public int Quantity;
		public string Discount;
		public bool IsOnSale;
		public bool IsOnDiscount;
		public bool IsHotSelling;
		public bool IsNewItem;

		public float Price1 = -1;
		public float Price2 = -1;
		public float Price3 = -1;
		public float Price4 = -1;
		public float Price5 = -1;
		public float Price6 = -1;

		public string Currency1;
		public string Currency2;
		public string Currency3;
		public string Currency4;
		public string Currency5;
		public string Currency6;

		public string Extra_1;
		public string Extra_2;
		public string Extra_3;
		public string Extra_4;
		public string Extra_5;
		public string Extra_6;
		public string Extra_7;
		public string Extra_8;
		public string Extra_9;
		public string Extra_10;

		public override string ToString()
		{
			return "Item " + Id + ": " + Currency1 + " " + Price1 + ", " + Currency2 + " " + Price2 + ", " + Currency3 + " " + Price3
				+ ", Quantity " + Quantity + ", Discount " + Discount;
		}
	}

	public class ItemCollection
	{
		private readonly List<Item> m_items = new List<Item>();

		public int Count
		{
			get { return m_items.Count; }
		}

		public Item this[int index]
		{
			get { return m_items[index]; }
		}

		public void Add(Item item)
		{
			m_items.Add(item);
		}

		// The item with that Id, or null.
		public Item GetItem(string id)
		{
			return m_items.Find(item => item.Id == id);
		}
	}
}
