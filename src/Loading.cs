/*
 * Shows a loading screen, then switches to the scene named by Globals.NextLeveltoLoad. Start picks
 * a loading prefab from Globals.eCurrLoadingType and fills some variants with league rank totals
 * or values read from a parameter file. It then parents the prefab under CurrLoadingScreen and
 * schedules LoadNextScene 0.3 seconds later. Until then, Update counts frames in cnt to run a
 * short black-overlay sequence when the next scene is Video_Logo. UpdateLoadingTip cycles numbered
 * tip strings on a timer while a tips text object exists.
 */
using System;
using UnityEngine;

public class Loading : BaseScreen {

    string[] QualityLevelNames;
    string DeviceModel = "PC";
    /// <summary>
    /// Filled only for the LOADING10 screen, one value for each of the c1_text to c4_text labels.
    /// </summary>
    public float[] arrRPSParams = new float[4];
    SpriteText DeviceModelText;
    SpriteText QualityText;
    bool bShowBlackScreen = false;
    /// <summary>
    /// Frame counter that Update advances once per frame and uses to time the overlay steps.
    /// </summary>
    private int cnt;

    private Transform m_transCurrLoading;
    private PackedSprite m_WrbLogo;
    private SpriteText m_objTips;
    private UIButton m_BlackScreen;

    // Use this for initialization
    void Start() {

        base.Start();

        // Invoke runs on scaled time, so the delayed LoadNextScene call below would never fire if
        // an earlier scene had left the time scale at zero.
        Time.timeScale = 1.0f;
        cnt = 0;

        NativeIndicator.Instance.Show();

        m_transCurrLoading = transform.Find("CurrLoadingScreen");

        m_BlackScreen = transform.Find("blackscreen").GetComponent<UIButton>();

        GameObject objLoadingScreen = null;
        if (Globals.eCurrLoadingType != eLoadingType.NONE)
        {
            // The prefab path is the lowercased enum name, so LOADING2 loads
            // "menuprefabs/loading/loading2".
            objLoadingScreen = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/loading/" + Globals.eCurrLoadingType.ToString().ToLower(), null, typeof(GameObject)));
            if (Globals.eCurrLoadingType == eLoadingType.LOADING2)
            {
                int[] iPartStageCount = new int[5];
                for (int i = 0; i < iPartStageCount.Length; i++)
                {
                    // For each league index 0 to 4, sums the base-stage Rank of six fixed parts,
                    // one from each body slot. If those six ranks were 1, 2, 1, 3, 2 and 1, the
                    // slot would hold 10.
                    iPartStageCount[i] += (int)CRobotsInfo.Instance.GetPartInfo("atom", eBodyPartType.HEAD, (eLeague)i).GetPartStageAPS(eUpgradeStage.Base).Rank;
                    iPartStageCount[i] += (int)CRobotsInfo.Instance.GetPartInfo("noisyboy", eBodyPartType.TORSO, (eLeague)i).GetPartStageAPS(eUpgradeStage.Base).Rank;
                    iPartStageCount[i] += (int)CRobotsInfo.Instance.GetPartInfo("zeus", eBodyPartType.R_HANDS, (eLeague)i).GetPartStageAPS(eUpgradeStage.Base).Rank;
                    iPartStageCount[i] += (int)CRobotsInfo.Instance.GetPartInfo("metro", eBodyPartType.L_HANDS, (eLeague)i).GetPartStageAPS(eUpgradeStage.Base).Rank;
                    iPartStageCount[i] += (int)CRobotsInfo.Instance.GetPartInfo("juggernaut", eBodyPartType.R_LEGS, (eLeague)i).GetPartStageAPS(eUpgradeStage.Base).Rank;
                    iPartStageCount[i] += (int)CRobotsInfo.Instance.GetPartInfo("ambush", eBodyPartType.L_LEGS, (eLeague)i).GetPartStageAPS(eUpgradeStage.Base).Rank;
                }

                // Indices 0 to 4 fill the bronze, silver, gold, platinum and elemental labels in
                // that order, each shown as "* " followed by the total.
                Utility.FindTransform(objLoadingScreen.transform, "byor_bronze_rank").GetComponent<SpriteText>().Text = "* " + iPartStageCount[0];
                Utility.FindTransform(objLoadingScreen.transform, "byor_silver_rank").GetComponent<SpriteText>().Text = "* " + iPartStageCount[1];
                Utility.FindTransform(objLoadingScreen.transform, "byor_gold_rank").GetComponent<SpriteText>().Text = "* " + iPartStageCount[2];
                Utility.FindTransform(objLoadingScreen.transform, "byor_platinum_rank").GetComponent<SpriteText>().Text = "* " + iPartStageCount[3];
                Utility.FindTransform(objLoadingScreen.transform, "byor_elemental_rank").GetComponent<SpriteText>().Text = "* " + iPartStageCount[4];
            }
            else if (Globals.eCurrLoadingType == eLoadingType.LOADING3)
            {
                int[] iPartStageCount = new int[5];
                for (int i = 0; i < iPartStageCount.Length; i++)
                {
                    // The dictionary key is the lowercased stage name, so eUpgradeStage.Base looks
                    // up "base".
                    iPartStageCount[i] = (int)CRobotsInfo.Instance.GetRobotInfo("midas", (eLeague)i).m_dictUpgrades["" + eUpgradeStage.Base.ToString().ToLower() + ""].m_objStageAps.Rank;
                }

                Utility.FindTransform(objLoadingScreen.transform, "legend_bronze_rank").GetComponent<SpriteText>().Text = "* " + iPartStageCount[0];
                Utility.FindTransform(objLoadingScreen.transform, "legend_silver_rank").GetComponent<SpriteText>().Text = "* " + iPartStageCount[1];
                Utility.FindTransform(objLoadingScreen.transform, "legend_gold_rank").GetComponent<SpriteText>().Text = "* " + iPartStageCount[2];
                Utility.FindTransform(objLoadingScreen.transform, "legend_platinum_rank").GetComponent<SpriteText>().Text = "* " + iPartStageCount[3];
                Utility.FindTransform(objLoadingScreen.transform, "legend_elemental_rank").GetComponent<SpriteText>().Text = "* " + iPartStageCount[4];
            }
            else if (Globals.eCurrLoadingType == eLoadingType.LOADING10)
            {
                string rpsConstantsInfo = Utility.GetFileData("parts_info/RPS_Params.txt");
                // Empty rows and rows starting with "#" are skipped below.
                string[] row = Globals.Split(rpsConstantsInfo, '\n', false);
                for (int i = 0; i < row.Length; i++)
                {
                    if (string.IsNullOrEmpty(row[i]) == true || row[i].StartsWith("#") == true)
                    {
                        continue;
                    }
                    string[] cell = row[i].Split(',');
                    // Rows with four or more cells fill all four values, and only the first four
                    // cells are read. Each such row overwrites the previous one, so the last
                    // qualifying row decides what is shown.
                    if (cell.Length > 3)
                    {
                        this.arrRPSParams[0] = Globals.ConvertToFloat(cell[0]);
                        Utility.FindTransform(objLoadingScreen.transform, "c1_text").GetComponent<SpriteText>().Text = this.arrRPSParams[0].ToString() + " %";
                        this.arrRPSParams[1] = Globals.ConvertToFloat(cell[1]);
                        Utility.FindTransform(objLoadingScreen.transform, "c2_text").GetComponent<SpriteText>().Text = this.arrRPSParams[1].ToString() + " %";
                        this.arrRPSParams[2] = Globals.ConvertToFloat(cell[2]);
                        Utility.FindTransform(objLoadingScreen.transform, "c3_text").GetComponent<SpriteText>().Text = this.arrRPSParams[2].ToString() + " %";
                        this.arrRPSParams[3] = Globals.ConvertToFloat(cell[3]);
                        Utility.FindTransform(objLoadingScreen.transform, "c4_text").GetComponent<SpriteText>().Text = this.arrRPSParams[3].ToString() + " %";
                    }
                }
            }
        }
        // Falls back to the default prefab when no type is set or the typed instance came back
        // null.
        if (objLoadingScreen == null || Globals.eCurrLoadingType == eLoadingType.NONE)
        {
            objLoadingScreen = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/loading/default_loading", null, typeof(GameObject)));
        }
        objLoadingScreen.transform.SetParent(m_transCurrLoading);

        // hide dark screen in loading
        m_BlackScreen.gameObject.SetActive(false);

        ChangSpriteTextObject(objLoadingScreen);
        if (Globals.IsIPhoneX)
        {
            // On iPhone X the loading content is shrunk slightly, more vertically (0.935) than
            // horizontally (0.98).
            m_transCurrLoading.localScale = new Vector3(0.98f, 0.935f, 1f);
        }
        // The 0.3 second delay lets Update run several frames, including the overlay steps at
        // frames 3 and 6, before the level switch.
        Invoke("LoadNextScene", 0.3f);
    }
    void QualitySetting()
    {
        QualityLevelNames = QualitySettings.names;
        DeviceModel = SystemInfo.deviceModel;
        QualitySettings.SetQualityLevel(0);
    }

        // Update is called once per frame
	void Update () {
	    // Popup flags are cleared on every frame while this screen is showing.
	    Globals.bIsCustomPopUpActive = false;
	    PopupMessageScreen.m_bIsPopUpActive = false;
	    Globals.TutorialScreenInfo.m_bTutorialPopUpActive = false;
	    // On the first frame only, the overlay is turned on when the next scene is Video_Logo and
	    // kept off otherwise.
	    if (cnt == 0)
	    {
	        if (Globals.NextLeveltoLoad == "Video_Logo")
	        {
	            m_BlackScreen.gameObject.SetActive(true);
	            bShowBlackScreen = true;
	        }
	        else
	        {
	            m_BlackScreen.gameObject.SetActive(false);
	        }
	    }

	    if (bShowBlackScreen)
	    {
	        // With the overlay on, frame 3 lowers the resolution and frame 6 hides the overlay and
	        // ends the sequence.
	        if (cnt == 3)
	        {
	            ResolutionManager.SetLowResolution();
	        }
	        else if (cnt == 6)
	        {
	            bShowBlackScreen = false;
	            m_BlackScreen.gameObject.SetActive(false);
	        }
	    }

	    cnt++;
	}

    void LoadNextScene()
    {
        // Releases unreferenced assets before the level switch.
        Resources.UnloadUnusedAssets();
        Application.LoadLevel(Globals.NextLeveltoLoad);
    }



    void UpdateLoadingTip()
    {
        if(m_objTips != null)
        {
            // Tips are numbered 1 to 42. A count of 42 or more wraps to 1, otherwise it steps up
            // by one, so 41 shows tip 42 and 42 shows tip 1.
            int TOTAL_TIPS = 42;
            if (Globals.LoadingTipsCnt >= TOTAL_TIPS)
            {
                Globals.LoadingTipsCnt = 1;
            }
            else
            {
                Globals.LoadingTipsCnt++;
            }
            string Key = "loading_tips"+Globals.LoadingTipsCnt;
            m_objTips.Text = GetValueText(Key);
            // Reschedules itself, so the tip keeps changing until m_objTips is null or the scene
            // unloads.
            Invoke("UpdateLoadingTip", Globals.gUpdateLoadingTipTime);
        }
    }
}
