/*
 * Holds paint pack data for the paint shop, loaded from paint_shop/color_packs.txt into one shared
 * ColorPackInfo instance. The file's first four lines give the common pack prices (grind cash,
 * grind coins, premium cash, premium coins). Each pair is replaced by a pricing-tool item when
 * Globals.virtualItems has one. Pack rows with three RGB colors follow, common packs first and
 * robot-specific ones after a lone "#" line. GetColorPacksForRobot returns the common packs plus
 * one robot's own, rewriting the common packs' prices for that kind of robot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using CodeStage.AntiCheat;
using CodeStage.AntiCheat.ObscuredTypes;


/// <summary>
/// One paint pack: an id, three colors, an owning robot name (empty for common packs), cash and
/// coin prices and sale details. Prices use ObscuredInt from the CodeStage AntiCheat library, which
/// keeps the value obscured in memory.
/// </summary>
public class ColorPack
{
	public ColorPack()
	{
	}
    #region Public_Properties
    public COLOR_PACK_ID ColorPackId
    {
        get
        {
            return m_objPackId;
        }

        set
        {
            m_objPackId = value;
        }
    }

    public Color Color1
    {
        get
        {
            return m_objColor1;
        }

        set
        {
            m_objColor1 = value;
        }
    }

    public Color Color2
    {
        get
        {
            return m_objColor2;
        }

        set
        {
            m_objColor2 = value;
        }
    }

    public Color Color3
    {
        get
        {
            return m_objColor3;
        }

        set
        {
            m_objColor3 = value;
        }
    }

    public string RobotName
    {
        get
        {
            return m_objRobotName;
        }

        set
        {
            m_objRobotName = value;
        }
    }

    public ObscuredInt PriceInCash
    {
        get
        {
            return m_objPriceInCash;
        }

        set
        {
            m_objPriceInCash = value;
        }
    }
    public ObscuredInt PriceInCoins
    {
        get
        {
            return m_objPriceInCoins;
        }

        set
        {
            m_objPriceInCoins = value;
        }
    }

    public bool IsOnSale
    {
        get
        {
            return m_bIsOnSale;
        }

        set
        {
            m_bIsOnSale = value;
        }
    }
    public string DiscountText
    {
        get
        {
            return m_strDiscountText;
        }

        set
        {
            m_strDiscountText = value;
        }
    }
    #endregion
    #region Member_Variables
    protected COLOR_PACK_ID m_objPackId;
    protected Color m_objColor1;
    protected Color m_objColor2;
    protected Color m_objColor3;
    protected string m_objRobotName;
    protected ObscuredInt m_objPriceInCash;
    protected ObscuredInt m_objPriceInCoins;
    protected bool m_bIsOnSale;
    protected string m_strDiscountText ;
    #endregion
}

public class ColorPackInfo
{
    #region Singleton
    /// <summary>
    /// Lazily creates the shared instance; its constructor reads the file.
    /// </summary>
    public static ColorPackInfo Instance
    {
        get
        {
            if(m_objInstance == null)
            {
                m_objInstance = new ColorPackInfo();
            }
            return m_objInstance;
        }
    }
    #endregion

    public ColorPackInfo()
    {
        ReadColorPackData();       
    }
    #region Private_Methods
    /// <summary>
    /// Reads the price header, then pack rows until a "#EOF" line or the end of the text. Blank
    /// lines are skipped, and a line that is exactly "#" switches every following row to
    /// robot-specific mode.
    /// </summary>
    private void ReadColorPackData()
    {
        string strData = Utility.GetFileData("paint_shop/color_packs.txt");
        string[] lines = strData.ToString().Split('\n');

        bool CustomRobotColorPack = false;

        if (Globals.virtualItems == null)
        {
            // Without pricing-tool data, the header lines supply all four common prices.
            GrindCommonColorPackCashPrice = int.Parse(lines[0].Trim());
            GrindCommonColorPackCoinsPrice = int.Parse(lines[1].Trim());
            PremiumCommonColorPackCashPrice = int.Parse(lines[2].Trim());
            PremiumCommonColorPackCoinsPrice = int.Parse(lines[3].Trim());

        }
        else
        {
            ZalreLia.PricingTool.Item item = Globals.virtualItems.GetItem("Grind_Basic_Paint_Pack");
            if (item == null)
            {
                GrindCommonColorPackCashPrice = int.Parse(lines[0].Trim());
                GrindCommonColorPackCoinsPrice = int.Parse(lines[1].Trim());
            }
            else
            {
                // The item's Price2 is taken as the cash price and Price1 as the coin price, along
                // with its sale flag and discount text. Robot packs below use the same mapping.
                GrindCommonColorPackCashPrice = Convert.ToInt32(item.Price2);
                GrindCommonColorPackCoinsPrice = Convert.ToInt32(item.Price1);
                GrindCommonColorPackIsOnSale = item.IsOnDiscount;
                GrindCommonColorDiscount = item.Discount;
            }

            item = Globals.virtualItems.GetItem("Premium_Basic_Paint_Pack");
            if (item == null)
            {
                PremiumCommonColorPackCashPrice = int.Parse(lines[2].Trim());
                PremiumCommonColorPackCoinsPrice = int.Parse(lines[3].Trim());
            }
            else
            {
                PremiumCommonColorPackCashPrice = Convert.ToInt32(item.Price2);
                PremiumCommonColorPackCoinsPrice = Convert.ToInt32(item.Price1);
                PremiumCommonColorPackIsOnSale = item.IsOnDiscount;
                PremiumCommonColorDiscount = item.Discount;
            }
        }
            
        // Starts at 4 because the first four lines are the price header, which is skipped even
        // when the pricing tool supplied the prices.
        for (int i = 4; i < lines.Length; i++)
        {
            if (lines[i].Trim() == "#EOF")
            {
                return;
            }
            else if (lines[i].Trim() == string.Empty)
            {
                continue;
            }
            else if (lines[i].Trim() == "#") 
            {
                CustomRobotColorPack = true;
                continue;
            }


            string[] values = lines[i].Split(',');

            ColorPack objColorPack = new ColorPack();
            // Enum.Parse is used without changing case, so the id must match a COLOR_PACK_ID name
            // exactly.
            objColorPack.ColorPackId = (COLOR_PACK_ID)System.Enum.Parse(typeof(COLOR_PACK_ID), values[0].Trim());

            // Each channel is a 0–255 integer scaled to Unity's 0–1 range; for example 255,128,0
            // gives (1, about 0.502, 0).
            float R = int.Parse(values[1].Trim()) / 255f;
            float G = int.Parse(values[2].Trim()) / 255f;
            float B = int.Parse(values[3].Trim()) / 255f;
            objColorPack.Color1 = new Color(R, G, B);


            R = int.Parse(values[4].Trim()) / 255f;
            G = int.Parse(values[5].Trim()) / 255f;
            B = int.Parse(values[6].Trim()) / 255f;
            objColorPack.Color2 = new Color(R, G, B);

            R = int.Parse(values[7].Trim()) / 255f;
            G = int.Parse(values[8].Trim()) / 255f;
            B = int.Parse(values[9].Trim()) / 255f;
            objColorPack.Color3 = new Color(R, G, B);

            if (CustomRobotColorPack)
            {
                // Robot rows add the robot name in column 10 and fallback cash and coin prices in
                // columns 11 and 12. The fallbacks are used when no "<NAME>_Premium_Paint_Pack"
                // item exists, and the name is upper-cased only to build that key.
                objColorPack.RobotName = values[10].Trim();
                if(Globals.virtualItems == null)
                {
                    objColorPack.PriceInCash = int.Parse(values[11].Trim());
                    objColorPack.PriceInCoins = int.Parse(values[12].Trim());
                }
                else
                {
                    ZalreLia.PricingTool.Item item = Globals.virtualItems.GetItem(objColorPack.RobotName.ToUpper() + "_Premium_Paint_Pack");
                    if (item == null)
                    {
                        objColorPack.PriceInCash = int.Parse(values[11].Trim());
                        objColorPack.PriceInCoins = int.Parse(values[12].Trim());
                    }
                    else
                    {
                        objColorPack.PriceInCash = Convert.ToInt32(item.Price2);
                        objColorPack.PriceInCoins = Convert.ToInt32(item.Price1);
                        objColorPack.IsOnSale = item.IsOnDiscount;
                        objColorPack.DiscountText = item.Discount;

                    }
                }

            }
            else
            {
                objColorPack.RobotName = string.Empty;
                // Common packs start with the grind prices; GetColorPacksForRobot later overwrites
                // them per robot.
                objColorPack.PriceInCash = GrindCommonColorPackCashPrice;
                objColorPack.PriceInCoins = GrindCommonColorPackCoinsPrice;
                objColorPack.IsOnSale = GrindCommonColorPackIsOnSale;
                objColorPack.DiscountText = GrindCommonColorDiscount;
            }

            // Dictionary.Add throws if two rows share a pack id.
            m_dColorPackInfo.Add(objColorPack.ColorPackId, objColorPack);
        }       
    }
    #endregion
    #region Public_Methods
    /// <summary>
    /// Any name containing "custom_robot" is folded to "custom_robot", so custom robots match packs
    /// written for that name. Common packs are included for every robot, priced at premium for
    /// ordinary robots and at grind for custom ones. These prices are written into the shared
    /// ColorPack objects, so what GetColorPack returns afterwards reflects the last call.
    /// </summary>
    public List<ColorPack> GetColorPacksForRobot(string robot_name)
    {
        if(robot_name.Contains("custom_robot"))
        {
            robot_name = "custom_robot";
        }
        List<ColorPack> objColorPacks = new List<ColorPack>();
        foreach (KeyValuePair<COLOR_PACK_ID, ColorPack> colorPack in m_dColorPackInfo)
        {
            ColorPack objColorPack = colorPack.Value;
            if (objColorPack.RobotName.Equals(robot_name) ||
                objColorPack.RobotName.Equals(string.Empty))
            {
                if(objColorPack.RobotName.Equals(string.Empty))
                {
                    if (robot_name != "custom_robot")
                    {
                        objColorPack.PriceInCoins = PremiumCommonColorPackCoinsPrice;
                        objColorPack.PriceInCash = PremiumCommonColorPackCashPrice;
                        objColorPack.IsOnSale = PremiumCommonColorPackIsOnSale;
                        objColorPack.DiscountText = PremiumCommonColorDiscount;
                    }
                    else
                    {
                        objColorPack.PriceInCoins = GrindCommonColorPackCoinsPrice;
                        objColorPack.PriceInCash = GrindCommonColorPackCashPrice;
                        objColorPack.IsOnSale = GrindCommonColorPackIsOnSale;
                        objColorPack.DiscountText = GrindCommonColorDiscount;
                    }
                }
                objColorPacks.Add(objColorPack);
            }
        }
        return objColorPacks;
    }

    public ColorPack GetColorPack(COLOR_PACK_ID color_pack_id)
    {
        // The indexer throws KeyNotFoundException for an id that was not loaded.
        ColorPack objColorPack = m_dColorPackInfo[color_pack_id];
        return objColorPack;
    }
    #endregion
    #region Member_Variables
    protected static ColorPackInfo m_objInstance;
    protected string GrindCommonColorDiscount = string.Empty;
    protected string PremiumCommonColorDiscount = string.Empty;

    /// <summary>
    /// Common pack prices from the header or the pricing tool, shared by all common packs.
    /// </summary>
    private ObscuredInt GrindCommonColorPackCashPrice;
    private ObscuredInt GrindCommonColorPackCoinsPrice;
    protected bool GrindCommonColorPackIsOnSale = false;
    private ObscuredInt PremiumCommonColorPackCashPrice;
    private ObscuredInt PremiumCommonColorPackCoinsPrice;
    protected bool PremiumCommonColorPackIsOnSale = false;
    protected Dictionary<COLOR_PACK_ID, ColorPack> m_dColorPackInfo = new Dictionary<COLOR_PACK_ID, ColorPack>();
    #endregion
}
