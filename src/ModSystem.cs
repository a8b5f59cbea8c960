/*
 * Loads mod definitions, potency costs, unlock levels, reroll pricing and per-level potency odds
 * from a text config into a lazily created singleton. It also keeps the player's three selected
 * mods and the per-mod shop slots in CustomPlayerPref. The first Instance access runs ReadData and
 * then LoadSelectedMods, so every later call sees parsed data. GenerateMods builds the six shop
 * slots for one potency and reuses saved slots unless rerolling. UpdateModSlotInfoInPrefs then
 * reprices one slot and writes it back under a key made from its mod and potency.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ModSystem
{
    private static ModSystem instance;

    /// <summary>
    /// Defaults for the player levels that unlock potency 2 and 3; ReadData overwrites them from
    /// config line index 11, and GetUnlockLevel reports them.
    /// </summary>
    public int m_iP2UnlockLevel = 3;
    public int m_iP3UnlockLevel = 5;    

    /// <summary>
    /// Reroll pricing defaults, replaced from config line index 15, whose second field packs gold
    /// cost, factor and cap as "gold|factor|cap".
    /// </summary>
    public int m_iRerollCostInSteel = 10;
    public int m_iRerollCostInGold = 2;
    public float m_fRerollCostFactor = 1f;
    public int m_iRerollGoldCostCap = 15;

    public int m_iStoreTimerInHours = 5;

    public int m_iModDistFactor = 2;
    public int m_iModProbMinCap = 5;

    /// <summary>
    /// Keyed by mod type; GenerateMods, ResetMods and UpdateModSlotInfoInPrefs index it directly,
    /// so a mod missing from the config throws KeyNotFoundException there.
    /// </summary>
    Dictionary<eMods, ModInfo> m_dictModData = new Dictionary<eMods, ModInfo>();
    /// <summary>
    /// Keyed by player level; GetPotencyProbability picks the entry with the highest key below a
    /// given level.
    /// </summary>
    Dictionary<int, PotencyProbInfo> m_dictPotencyProbData = new Dictionary<int, PotencyProbInfo>();

    /// <summary>
    /// Three fixed entries, filled in LoadSelectedMods; an empty entry holds eMods.NONE at
    /// POTENCY_1.
    /// </summary>
    public PlayerModInfo[] m_arrPlayerSelMods = new PlayerModInfo[3];
    /// <summary>
    /// Rebuilt by GenerateMods with one slot per mod id 0–5, so a slot index equals the mod's enum
    /// value.
    /// </summary>
    public List<ModSlotInfo> m_listModSlotInfo = new List<ModSlotInfo>();

    ModSystem()
    {
        ReadData();
        LoadSelectedMods();
    }   

    public static ModSystem Instance
    {
        get
        {
            // Created on first access; the constructor parses the config and restores the saved
            // selection before the instance is returned.
            if (instance == null)
            {
                instance = new ModSystem();                
            }

            return instance;
        }
    }

    /// <summary>
    /// Builds one potency entry from three config fields: p1 is kept as text, p2 is the steel cost,
    /// and p3 packs gold data as "gold|factor|cap", e.g. "2|0.25|15" gives gold 2, factor 0.25 and
    /// cap 15. A p3 with fewer than three parts throws IndexOutOfRangeException.
    /// </summary>
    ModInfo.PotencyInfo GetPotencyInfo(string p1, string p2, string p3)
    {
        ModInfo.PotencyInfo objPotencyInfo = new ModInfo.PotencyInfo();
        objPotencyInfo.m_sVal = p1;
        objPotencyInfo.m_iCostInSteel = Globals.ConvertToInt(p2);
        string[] arrData = Globals.Split(p3, '|', false);
        objPotencyInfo.m_iCostInGold = Globals.ConvertToInt(arrData[0]);
        objPotencyInfo.m_fIncrementFact = Globals.ConvertToFloat(arrData[1]);
        objPotencyInfo.m_iGoldCostCap = Globals.ConvertToInt(arrData[2]);
        return objPotencyInfo;
    }

    /// <summary>
    /// Parses the config by absolute line index, so each kind of data must sit on its fixed line;
    /// blank and # lines are skipped but still counted.
    /// </summary>
    void ReadData()
    {
        string data = Utility.GetFileData("mods_data/mods_config.txt");        
        string[] lines = Globals.Split(data, '\n', false);
        for (int i = 0; i < lines.Length; i++)
        {            
            if (string.IsNullOrEmpty(lines[i]) || lines[i].StartsWith("#")) continue;

            string[] fields = Globals.Split(lines[i], ',', false);
            // Cases match line indexes, not data rows, so inserting or removing a line in the
            // config shifts every later section onto the wrong case.
            switch (i)
            {
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                    // A mod line holds the enum name, then three value/steel/gold triples for
                    // potencies 1–3, then the selection probability in field 10. Enum.Parse throws
                    // on an unknown name, and Add throws if a mod appears twice.
                    ModInfo objMod = new ModInfo();
                    objMod.m_eModType = (eMods)Enum.Parse(typeof(eMods), fields[0]);
                    objMod.m_dictPotencyData.Add(ePotency.POTENCY_1, GetPotencyInfo(fields[1], fields[2], fields[3]));
                    objMod.m_dictPotencyData.Add(ePotency.POTENCY_2, GetPotencyInfo(fields[4], fields[5], fields[6]));
                    objMod.m_dictPotencyData.Add(ePotency.POTENCY_3, GetPotencyInfo(fields[7], fields[8], fields[9]));
                    objMod.m_iProbability = Globals.ConvertToInt(fields[10]);
                    m_dictModData.Add(objMod.m_eModType, objMod);
                    break;

                case 11:
                    m_iP2UnlockLevel = Globals.ConvertToInt(fields[0]);
                    m_iP3UnlockLevel = Globals.ConvertToInt(fields[1]);
                    break;

                case 15:
                    m_iRerollCostInSteel = Globals.ConvertToInt(fields[0]);
                    string[] arrRerollInfo = Globals.Split(fields[1], '|', false);
                    m_iRerollCostInGold = Globals.ConvertToInt(arrRerollInfo[0]);
                    m_fRerollCostFactor = Globals.ConvertToFloat(arrRerollInfo[1]);
                    m_iRerollGoldCostCap = Globals.ConvertToInt(arrRerollInfo[2]);
                    break;

                case 18:
                    m_iStoreTimerInHours = Globals.ConvertToInt(fields[0]);
                    break;

                case 22:
                    m_iModDistFactor = Globals.ConvertToInt(fields[0]);
                    m_iModProbMinCap = Globals.ConvertToInt(fields[1]);
                    break;

                case 26:
                case 27:
                case 28:
                case 29:
                    // Each probability line starts with the player level it applies from, followed
                    // by the chances for potency 1, 2 and 3; a repeated level makes Add throw.
                    int iPlayerLevel = Globals.ConvertToInt(fields[0]);
                    PotencyProbInfo objInfo = new PotencyProbInfo();
                    objInfo.m_iPotency1Prob = Globals.ConvertToInt(fields[1]);
                    objInfo.m_iPotency2Prob = Globals.ConvertToInt(fields[2]);
                    objInfo.m_iPotency3Prob = Globals.ConvertToInt(fields[3]);                    
                    m_dictPotencyProbData.Add(iPlayerLevel, objInfo);
                    break;
            }
        }
    }

    /// <summary>
    /// Walks levels from highest to lowest and returns the first whose key is strictly below
    /// iLevel. With keys 1, 5 and 10, level 7 returns the entry for 5, level 5 returns the one for
    /// 1, and level 1 returns null.
    /// </summary>
    PotencyProbInfo GetPotencyProbability(int iLevel)
    {
        var dictSorted = from element in m_dictPotencyProbData
                         orderby element.Key descending
                         select element;
        foreach (var element in dictSorted)
        {            
            PotencyProbInfo objInfo = null;
            if (iLevel > element.Key && m_dictPotencyProbData.TryGetValue(element.Key, out objInfo))
                return objInfo;
        }       

        return null;
    }
    public void Init()
    {        
    }

    /// <summary>
    /// Potency 1 and any other value report 0, meaning no level requirement.
    /// </summary>
    public int GetUnlockLevel( ePotency eVal )
    {
        switch(eVal)
        {
            case ePotency.POTENCY_2:
                return m_iP2UnlockLevel;

            case ePotency.POTENCY_3:
                return m_iP3UnlockLevel;
        }

        return 0;
    }

    /// <summary>
    /// Returns the raw value text from the config for that mod and potency; throws if either key is
    /// absent.
    /// </summary>
    public string GetModValues( eMods mod, ePotency potency  )
    {
        return m_dictModData[mod].m_dictPotencyData[potency].m_sVal;
    }

    /// <summary>
    /// The stored format is three "MOD|POTENCY" pairs joined by commas, as written by
    /// SaveSelectedMods, and fewer than three pairs throws. Without a saved key, all three slots
    /// start empty and are saved at once, so the key exists from then on.
    /// </summary>
    void LoadSelectedMods()
    {
        if (CustomPlayerPref.HasKey("SelModsData"))
        {
            string[] arrData = Globals.Split(CustomPlayerPref.GetString("SelModsData"), ',', false);
            for (int i = 0; i < m_arrPlayerSelMods.Length; i++)
            {
                string[] arrInfo = Globals.Split(arrData[i], '|', false);
                m_arrPlayerSelMods[i] = new PlayerModInfo();
                m_arrPlayerSelMods[i].m_eMod = (eMods)Enum.Parse(typeof(eMods), arrInfo[0]);
                m_arrPlayerSelMods[i].m_ePotency = (ePotency)Enum.Parse(typeof(ePotency), arrInfo[1]);
            }
        }
        else
        {
            for (int i = 0; i < m_arrPlayerSelMods.Length; i++)
            {
                m_arrPlayerSelMods[i] = new PlayerModInfo();
                m_arrPlayerSelMods[i].m_eMod = eMods.NONE;
                m_arrPlayerSelMods[i].m_ePotency = ePotency.POTENCY_1;
            }

            SaveSelectedMods();
        }
    }

    /// <summary>
    /// Empties one selection slot and persists immediately; index must be 0–2.
    /// </summary>
    public void ConsumeMod(int index)
    {
        m_arrPlayerSelMods[index].m_eMod = eMods.NONE;
        m_arrPlayerSelMods[index].m_ePotency = ePotency.POTENCY_1;
        SaveSelectedMods();
    }

    public void SaveSelectedMods()
    {
        string sData = string.Empty;
        for (int i = 0; i < m_arrPlayerSelMods.Length; i++)
        {
            // The comma goes after the first two entries only, giving e.g.
            // "NONE|POTENCY_1,NONE|POTENCY_1,NONE|POTENCY_1".
            sData += m_arrPlayerSelMods[i].m_eMod + "|" + m_arrPlayerSelMods[i].m_ePotency + (i < 2 ? "," : string.Empty);
        }

        CustomPlayerPref.SetString("SelModsData", sData, true);
    }

    /// <summary>
    /// One key per mod and potency, e.g. NONE at POTENCY_2 gives "NONE-POTENCY_2-Info", so each
    /// potency keeps its own shop price.
    /// </summary>
    private string GetModPrefsKey(eMods eMod, ePotency ePot)
    {
        return eMod.ToString() + "-" + ePot.ToString() + "-Info";
    }

    /// <summary>
    /// Reads mod, potency, currency and cost from four comma-separated fields in that order, which
    /// must match what SaveModSlotInfo writes through ModSlotInfo.ToString; returns null when
    /// nothing is stored.
    /// </summary>
    ModSlotInfo GetModSlotInfo(eMods eMod, ePotency ePot)
    {        
        string prefsKey = GetModPrefsKey(eMod, ePot);        
        string sData = CustomPlayerPref.GetString(prefsKey);
        if (!string.IsNullOrEmpty(sData))
        {
            string[] arrData = Globals.Split(sData, ",", false);
            ModSlotInfo objInfo = new ModSlotInfo();
            objInfo.m_eMod = (eMods)Enum.Parse(typeof(eMods), arrData[0]);
            objInfo.m_ePotency = (ePotency)Enum.Parse(typeof(ePotency), arrData[1]);
            objInfo.m_eModCurrency = (eModCurrency)Enum.Parse(typeof(eModCurrency), arrData[2]);
            objInfo.m_iModCost = Globals.ConvertToInt(arrData[3]);
            return objInfo;
        }

        return null;
    }

    void SaveModSlotInfo(ModSlotInfo objModInfo)
    {
        string prefsKEy = GetModPrefsKey(objModInfo.m_eMod, objModInfo.m_ePotency);
        CustomPlayerPref.SetString(prefsKEy, objModInfo.ToString(), true);
    }

    public class ModInfo
    {
        public eMods m_eModType = eMods.NONE;

        public class PotencyInfo
        {
            public string m_sVal = string.Empty;
            public int m_iCostInSteel;
            public int m_iCostInGold;
            public float m_fIncrementFact = 0.25f;
            public int m_iGoldCostCap = 15;
        }

        public Dictionary<ePotency, PotencyInfo> m_dictPotencyData = new Dictionary<ePotency, PotencyInfo>();
        public int m_iProbability;
    }

    /// <summary>
    /// The default odds sum to 100; config lines replace them per level.
    /// </summary>
    public class PotencyProbInfo
    {
        public int m_iPotency1Prob = 70;
        public int m_iPotency2Prob = 20;
        public int m_iPotency3Prob = 10;

        public override string ToString()
        {
            return string.Format("P1 = {0}, P2 = {1}, P3 = {2}",m_iPotency1Prob,m_iPotency2Prob,m_iPotency3Prob);
        }
    }

    /// <summary>
    /// Fills the six shop slots for one potency by casting 0–5 to eMods, so the first six enum
    /// values must be the configured mods. A reroll skips saved slots. Any slot not reused starts
    /// at the base steel cost and is saved, which also replaces the old price in prefs.
    /// </summary>
    public void GenerateMods( bool bReroll, ePotency ePot )
    {
        m_listModSlotInfo.Clear();
        for (int i = 0; i < 6; i++)
        {
            ModSlotInfo objInfo = bReroll ? null : GetModSlotInfo((eMods)i, ePot);
            if (objInfo == null)
            {
                objInfo = new ModSlotInfo();
                objInfo.m_eMod = (eMods)i;
                objInfo.m_ePotency = ePot;
                objInfo.m_eModCurrency = eModCurrency.STEEL;
                objInfo.m_iModCost = m_dictModData[objInfo.m_eMod].m_dictPotencyData[objInfo.m_ePotency].m_iCostInSteel;
                SaveModSlotInfo(objInfo);
            }

            m_listModSlotInfo.Add(objInfo);
        }
    }

    /// <summary>
    /// Overwrites the stored slot of each of the six mods at this potency with the base steel
    /// price; m_listModSlotInfo is left unchanged until the next GenerateMods.
    /// </summary>
    public void ResetMods(ePotency ePot)
    {
        for (int i = 0; i < 6; i++)
        {            
            ModSlotInfo objInfo = new ModSlotInfo();
            objInfo.m_eMod = (eMods)i;
            objInfo.m_ePotency = ePot;
            objInfo.m_eModCurrency = eModCurrency.STEEL;
            objInfo.m_iModCost = m_dictModData[objInfo.m_eMod].m_dictPotencyData[objInfo.m_ePotency].m_iCostInSteel;
            SaveModSlotInfo(objInfo);            
        }
    }

    /// <summary>
    /// Advances one slot's price. A steel slot moves to gold at the base gold cost. A gold slot
    /// grows by its cost times the increment factor, truncated, and is then clamped to the gold
    /// cap. With factor 0.25, cost 4 becomes 5, cost 14 becomes 17 and is clamped to 15, and any
    /// cost below 4 gains nothing.
    /// </summary>
    public void UpdateModSlotInfoInPrefs(int iSlotId)
    {
        if (m_listModSlotInfo[iSlotId].m_eModCurrency == eModCurrency.STEEL)
        {
            m_listModSlotInfo[iSlotId].m_eModCurrency = eModCurrency.GOLD;
            m_listModSlotInfo[iSlotId].m_iModCost = m_dictModData[m_listModSlotInfo[iSlotId].m_eMod].m_dictPotencyData[m_listModSlotInfo[iSlotId].m_ePotency].m_iCostInGold;
        }
        else
        {
            m_listModSlotInfo[iSlotId].m_eModCurrency = eModCurrency.GOLD;
            float fNextModCost = m_listModSlotInfo[iSlotId].m_iModCost * m_dictModData[m_listModSlotInfo[iSlotId].m_eMod].m_dictPotencyData[m_listModSlotInfo[iSlotId].m_ePotency].m_fIncrementFact;
            m_listModSlotInfo[iSlotId].m_iModCost += (int)fNextModCost;
            if (m_listModSlotInfo[iSlotId].m_iModCost > m_dictModData[m_listModSlotInfo[iSlotId].m_eMod].m_dictPotencyData[m_listModSlotInfo[iSlotId].m_ePotency].m_iGoldCostCap)
                m_listModSlotInfo[iSlotId].m_iModCost = m_dictModData[m_listModSlotInfo[iSlotId].m_eMod].m_dictPotencyData[m_listModSlotInfo[iSlotId].m_ePotency].m_iGoldCostCap;
        }

        SaveModSlotInfo(m_listModSlotInfo[iSlotId]);
    }
}
