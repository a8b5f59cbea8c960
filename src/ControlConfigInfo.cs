/*
 * Loads a text asset of control layouts once, on the first read of Instance, and keeps six screen
 * positions (analog, LP, HP, Block, SP and buff) for each eButtonConfig key. Each data line of the
 * asset holds the key name followed by six "x;y" pairs, separated by commas. The getters look up
 * the key in the dictionary and return one of the six positions. ControlPos is a read-only pair of
 * floats, and ControlConfigData bundles the six pairs of one layout.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;

public class ControlConfigInfo
{
    #region Instance
    private static ControlConfigInfo m_objInstance;

    /// <summary>
    /// The constructor is private, so parsing runs only through Instance. If any line fails to
    /// parse, the exception leaves the getter before m_objInstance is assigned, so the next read of
    /// Instance parses the whole file again.
    /// </summary>
    private ControlConfigInfo()
    {
        m_hashControlConfigInfo = new Dictionary<eButtonConfig, ControlConfigData>();
        TextAsset strLayoutData = (TextAsset)AssetBundles.LoadResource("data/control_layouts/control_positions", null, typeof(TextAsset));
        // Lines are split on '\n' only. A trailing '\r' from Windows line endings stays on the
        // last field and is removed there by the Trim calls.
        string[] strTemp = strLayoutData.text.Split('\n');
        foreach (string line in strTemp)
        {
            // Only lines whose first character is '#' are comments, so "  # note" with leading
            // spaces is parsed as data. Lines that are empty or hold only whitespace are skipped.
            if (line.StartsWith("#") || string.IsNullOrEmpty(line.Trim()))
                continue;

            // A line needs at least seven fields, or the indexing below throws
            // IndexOutOfRangeException. Any fields after the seventh are ignored.
            string[] strData = line.Split(',');

            // Enum.Parse matches the name case-sensitively and throws ArgumentException for an
            // unknown name.
            eButtonConfig     eConfigKey = (eButtonConfig) Enum.Parse(typeof(eButtonConfig) , strData[0].Trim());
            // Each field is a "x;y" pair: "0.12;0.85" gives x 0.12 and y 0.85. A field without ';'
            // has no second part, and reading index 1 throws.
            string[] strAnalog  = strData[1].Trim().Split(';');
            string[] strLP      = strData[2].Trim().Split(';');
            string[] strHP      = strData[3].Trim().Split(';');
            string[] strBlock   = strData[4].Trim().Split(';');
            string[] strSP      = strData[5].Trim().Split(';');
            string[] strBuff    = strData[6].Trim().Split(';');
        
            // Coordinates are parsed with the invariant culture, so "0.5" reads the same in every
            // locale.
            ControlPos AnalogPos    = new ControlPos( Convert.ToSingle( strAnalog[0].Trim(), CultureInfo.InvariantCulture ) , Convert.ToSingle( strAnalog[1].Trim(), CultureInfo.InvariantCulture ) );
            ControlPos LPPos        = new ControlPos( Convert.ToSingle( strLP[0].Trim(), CultureInfo.InvariantCulture )     , Convert.ToSingle( strLP[1].Trim(), CultureInfo.InvariantCulture ) );
            ControlPos HPPos        = new ControlPos( Convert.ToSingle( strHP[0].Trim(), CultureInfo.InvariantCulture )     , Convert.ToSingle( strHP[1].Trim(), CultureInfo.InvariantCulture ) );
            ControlPos BlockPos     = new ControlPos( Convert.ToSingle( strBlock[0].Trim(), CultureInfo.InvariantCulture )  , Convert.ToSingle( strBlock[1].Trim(), CultureInfo.InvariantCulture ) );
            ControlPos SPPos        = new ControlPos( Convert.ToSingle( strSP[0].Trim(), CultureInfo.InvariantCulture )     , Convert.ToSingle( strSP[1].Trim(), CultureInfo.InvariantCulture ) );
            ControlPos BuffPos      = new ControlPos( Convert.ToSingle( strBuff[0].Trim(), CultureInfo.InvariantCulture )     , Convert.ToSingle( strBuff[1].Trim(), CultureInfo.InvariantCulture ) );

            // Dictionary.Add throws ArgumentException if the same key appears on two lines, so
            // each layout name may appear only once in the file.
            m_hashControlConfigInfo.Add(eConfigKey, new ControlConfigData( AnalogPos , LPPos , HPPos , BlockPos , SPPos, BuffPos ) );
        }
    }

    /// <summary>
    /// The instance is created on the first read and reused after that, so the asset is read once
    /// per run.
    /// </summary>
    public static ControlConfigInfo Instance
    {
        get
        {
            if ( m_objInstance == null )
                m_objInstance = new ControlConfigInfo();
            return m_objInstance;
        }
    }
    #endregion


    #region Getter Functions
    /// <summary>
    /// The getter indexes the dictionary directly, so a key that has no line in the asset throws
    /// KeyNotFoundException. The same holds for every getter below.
    /// </summary>
    public ControlPos GetAnalogPos(eButtonConfig eConfigID)
    {
        return m_hashControlConfigInfo[eConfigID].AnalogControlPos;
    }

    public ControlPos GetLPPos(eButtonConfig eConfigID)
    {
        return m_hashControlConfigInfo[eConfigID].LPControlPos;
    }

    public ControlPos GetHPPos(eButtonConfig eConfigID)
    {
        return m_hashControlConfigInfo[eConfigID].HPControlPos;
    }

    public ControlPos GetBlockPos(eButtonConfig eConfigID)
    {
        return m_hashControlConfigInfo[eConfigID].BlockControlPos;
    }

    public ControlPos GetSPPos(eButtonConfig eConfigID)
    {
        return m_hashControlConfigInfo[eConfigID].SPControlPos;
    }

    public ControlPos GetTappableBuffPos(eButtonConfig eConfigID)
    {
        return m_hashControlConfigInfo[eConfigID].BuffButtonPos;
    }
    #endregion



    // --------------- MEMBER VARIABLES -------------------

    #region Struct ControlPos
	
	public struct ControlPos
	{
	    /// <summary>
	    /// The fields are set only by the constructor, so a ControlPos cannot change after
	    /// creation. Being a struct, it is passed by value.
	    /// </summary>
	    private float m_fxPos;
        private float m_fyPos;

        public ControlPos( float fx, float fy)
        {
            m_fxPos = fx;
            m_fyPos = fy;
        }

        public float xPos
        {
            get { return m_fxPos; }
        }

        public float yPos
        {
            get { return m_fyPos; }
        }
	}

	#endregion

    #region CONTROL_CONFIG_INFO 
    /// <summary>
    /// Filled only by the constructor, with one entry per data line of the asset.
    /// </summary>
    private Dictionary<eButtonConfig, ControlConfigData> m_hashControlConfigInfo;

    /// <summary>
    /// The bundle of six positions for one layout. It stays private, and callers reach it only
    /// through the getters.
    /// </summary>
    private struct ControlConfigData
    {
        private ControlPos m_objAnalogControlPos;
        private ControlPos m_objLPControlPos;
        private ControlPos m_objHPControlPos;
        private ControlPos m_objBlockControlPos;
        private ControlPos m_objSPControlPos;
        private ControlPos m_objBuffButtonPos;

        public ControlConfigData( ControlPos AnalogPos , ControlPos LPPos , ControlPos HPPos , ControlPos BlockPos , ControlPos SPPos, ControlPos BuffPos )
        {
            m_objAnalogControlPos = AnalogPos;
            m_objLPControlPos = LPPos;
            m_objHPControlPos = HPPos;
            m_objBlockControlPos = BlockPos;
            m_objSPControlPos = SPPos;
            m_objBuffButtonPos = BuffPos;
            
        }

        public ControlPos AnalogControlPos
        {
            get { return m_objAnalogControlPos; }
        }

        public ControlPos LPControlPos
        {
            get { return m_objLPControlPos; }
        }

        public ControlPos HPControlPos
        {
            get { return m_objHPControlPos; }
        }

        public ControlPos BlockControlPos
        {
            get { return m_objBlockControlPos; }
        }

        public ControlPos SPControlPos
        {
            get { return m_objSPControlPos; }
        }

        public ControlPos BuffButtonPos
        {
            get { return m_objBuffButtonPos; }
        }
    }		
  #endregion 
}
