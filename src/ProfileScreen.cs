/*
 * Runs a profile popup with two tabs, achievements and statistics, picked from a selector scroll
 * list. Start reads the intro-popup flag, resolves the scene objects in GetAllHandler and only
 * then hooks the share button in InitScreen, so that order must hold. ShowScreen builds both
 * lists, wires the selector and snaps to the tab held in the static m_CurrentProfileScreen, so the
 * last tab is kept across openings. The achievement list shows one row per chain, and collecting a
 * reward credits the balance, saves the collected flag and rebuilds that row in place. The share
 * button posts an achievement count to Facebook, or renders the statistics through an off-screen
 * camera and uploads the PNG.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProfileScreen : PopupMessageScreen, IScreen
{
	/// <summary>
	/// Found by name in GetAllHandler only when still null; used to play unlock animations and
	/// refresh the shown balance after a reward.
	/// </summary>
	private ProfileScreenController m_objProfileScreenHandle;

	private UIScrollList m_ObjPrfScrSelList;

	private Transform m_Header;

	private SpriteText m_HeaderText;

	/// <summary>
	/// Disabled right after lookup; TakeScreenShot draws through it on demand with Render, which
	/// works on a disabled camera.
	/// </summary>
	private Camera m_camProfileScreenCamera;

	/// <summary>
	/// Written by TakeScreenShot as PNG bytes and read by ShareReportScreenShotOnFB, which is
	/// called right after it.
	/// </summary>
	private byte[] snapshot_bytes;

	private UIButton m_tShareButton;

	private SpriteText m_shareTxt;

	private UIButton m_objShareicon;

	/// <summary>
	/// Static, so the chosen tab outlives this instance and ShowScreen reopens on it.
	/// </summary>
	public static eProfileScreens m_CurrentProfileScreen = eProfileScreens.ACHIEVMENT;

	private UIScrollList m_ObjAchList;

	private UIScrollList m_ObjStatsList;

	private Transform m_transAchlistscroller;

	private Transform m_transStatslistscroller;

	/// <summary>
	/// Persisted 0/1 flag read in Start; 0 makes the achievements tab show the intro popup, and
	/// IntroPopupCallBackOK saves 1.
	/// </summary>
	private int m_boolIntroPopUpShown;

	/// <summary>
	/// Greys out the share label and icon when there is nothing to share; ACTIVE_TEXT_COLOR below
	/// restores plain white.
	/// </summary>
	private Color DISABLED_TEXT_COLOR = new Color(0.3f, 0.3f, 0.3f, 1f);

	private Color ACTIVE_TEXT_COLOR = new Color(1f, 1f, 1f, 1f);

	private bool bIsHOFIdMismatch;

	/// <summary>
	/// Static indexes returned by GetIndex and GetSubIndex; ShowScreen only overwrites them with
	/// non-zero values, so 0 means keep the earlier value.
	/// </summary>
	private static int m_iIndex;

	private static int m_iSubIndex;

	/// <summary>
	/// Selector position moved by the arrow handlers and set on snap; always passed through
	/// ScrollItem's clamp before use.
	/// </summary>
	private int m_iScrollItemIndex;

	private float SCROLL_DELAY = 0.4f;

	private List<TophyHighlightTrans> m_transTut2 = new List<TophyHighlightTrans>();

	private List<TophyHighlightTrans> m_transTut3 = new List<TophyHighlightTrans>();

	private List<TophyHighlightTrans> m_transTut4 = new List<TophyHighlightTrans>();

	private List<TophyHighlightTrans> m_transTut5 = new List<TophyHighlightTrans>();

	private List<TophyHighlightTrans> m_transTut6 = new List<TophyHighlightTrans>();

	private List<TophyHighlightTrans> m_transTut7 = new List<TophyHighlightTrans>();

	private void Start()
	{
		// Base setup runs first because GetAllHandler searches the m_CM, m_CB and m_RB transforms
		// inherited from the base screen.
		base.Start();
		Profiler.BeginSample("ProfileScreen.Start");
		this.m_boolIntroPopUpShown = CustomPlayerPref.GetInt("Achievement_Intro_Popup");
		// Must run before InitScreen, which adds a delegate to the share button this call looks
		// up.
		this.GetAllHandler();
		this.InitScreen();
		Profiler.EndSample();
	}

	/// <summary>
	/// Runs every frame: overwrites the value of the last statistics row with the running clock and
	/// asks for the perfect-ten achievement check.
	/// </summary>
	private void Update()
	{
		if (this.m_ObjStatsList != null)
		{
			// For a list of 4 rows this is index 3; a null item skips the text update but not the
			// achievement submit below.
			int num = this.m_ObjStatsList.Count - 1;
			IUIListObject item = this.m_ObjStatsList.GetItem(num);
			if (item != null)
			{
				SpriteText hours = item.gameObject.transform.Find("value_right").GetComponent<SpriteText>();
				double timeTakenGame = (double)CustomRealTimer.getCustomRealTime();
				TimeSpan ts = TimeSpan.FromSeconds(timeTakenGame);
				// Uses the Hours component, not total hours, so the display wraps each day: 90061
				// seconds shows "01:01:01".
				hours.Text = ts.Hours.ToString("#00") + ":" + ts.Minutes.ToString("#00") + ":" + ts.Seconds.ToString("#00");
			}
			Achievement.Instance.Submit_APerfectTen(new Achievement.AchievementCallBack(this.AchievementCallBACK));
		}
	}

	private void AchievementCallBACK()
	{
		// NoOfAchievement is the "nothing pending" marker; resetting it after the animation means
		// each unlock animates only once.
		if (Achievement.Instance.m_eCurrAchievment != eAchievement.NoOfAchievement)
		{
			this.m_objProfileScreenHandle.RunAnimation(Achievement.Instance.m_eCurrAchievment);
			Achievement.Instance.m_eCurrAchievment = eAchievement.NoOfAchievement;
		}
	}

	/// <summary>
	/// Resolves every scene object the screen uses; lookups are by hard-coded names, so renaming a
	/// prefab child breaks these calls.
	/// </summary>
	public void GetAllHandler()
	{
		if (this.m_objProfileScreenHandle == null)
		{
			this.m_objProfileScreenHandle = GameObject.Find("ProfileScreenController").GetComponent<ProfileScreenController>();
		}
		this.m_ObjAchList = this.m_CM.Find("achlist").GetComponent<UIScrollList>();
		this.m_ObjStatsList = this.m_CM.Find("statisticslist").GetComponent<UIScrollList>();
		this.m_transAchlistscroller = this.m_CM.Find("achlistscroller");
		this.m_transStatslistscroller = this.m_CM.Find("statisticslistscroller");
		this.m_ObjPrfScrSelList = this.m_CB.Find("profscrselectorlist").GetComponent<UIScrollList>();
		this.m_tShareButton = this.m_RB.Find("shareButton").GetComponent<UIButton>();
		// The share button starts hidden, and SnapFunctionality hides it again on every tab
		// change.
		this.m_tShareButton.gameObject.SetActive(false);
		this.m_shareTxt = this.m_tShareButton.transform.Find("share_txt").GetComponent<SpriteText>();
		this.m_objShareicon = this.m_tShareButton.transform.Find("shareicon").GetComponent<UIButton>();
		this.m_camProfileScreenCamera = GameObject.Find("GUIProfileSnapCamera").GetComponent<Camera>();
		this.m_camProfileScreenCamera.enabled = false;
		this.m_Header = this.m_CM.Find("header");
		this.m_HeaderText = this.m_Header.GetComponentInChildren<SpriteText>();
	}

	public void InitScreen()
	{
		// Progress is recalculated before the lists are built from the achievement data in
		// ShowScreen.
		Achievement.Instance.CalculateAchProgress();
		this.m_tShareButton.AddValueChangedDelegate(new EZValueChangedDelegate(this.OnTapShareButton));
	}

	/// <summary>
	/// Each call rebuilds the lists and adds the selector delegates again, so calling it twice on
	/// one instance adds each handler twice.
	/// </summary>
	public void ShowScreen(int index, int subIndex)
	{
		if (index != 0)
		{
			ProfileScreen.m_iIndex = index;
		}
		if (subIndex != 0)
		{
			ProfileScreen.m_iSubIndex = subIndex;
		}
		this.CreateProfileList();
		if (this.m_ObjPrfScrSelList != null)
		{
			this.m_ObjPrfScrSelList.AddValueChangedDelegate(new EZValueChangedDelegate(this.ProfileScrollistSelectorItemClicked));
			this.m_ObjPrfScrSelList.AddItemSnappedDelegate(new UIScrollList.ItemSnappedDelegate(this.ProfileScrollListSelectorSnap));
			// Selects the remembered tab, then scrolls the selector so that entry sits inside the
			// clamped range.
			this.SnapFunctionality((int)ProfileScreen.m_CurrentProfileScreen);
			this.m_iScrollItemIndex = this.ScrollItem((int)ProfileScreen.m_CurrentProfileScreen);
		}
	}

	public void HideScreen()
	{
	}

	public void UpdateScreen()
	{
	}

	public void ShowPanel(string strPanelName)
	{
	}

	public void HidePanel()
	{
	}

	/// <summary>
	/// Returns null, leaving back navigation to whatever default the caller applies.
	/// </summary>
	public string GetBackScreenName()
	{
		return null;
	}

	public int GetIndex()
	{
		return ProfileScreen.m_iIndex;
	}

	public int GetSubIndex()
	{
		return ProfileScreen.m_iSubIndex;
	}

	/// <summary>
	/// Clamps the target to 1 through Count-2 before scrolling: with 5 items, 0 becomes 1 and 7
	/// becomes 3. With 2 items the first clamp gives 1 and the second gives 0.
	/// </summary>
	private int ScrollItem(int index)
	{
		if (index < 1)
		{
			index = 1;
		}
		if (index > this.m_ObjPrfScrSelList.Count - 2)
		{
			index = this.m_ObjPrfScrSelList.Count - 2;
		}
		this.m_ObjPrfScrSelList.ScrollToItem(index, 0.1f);
		return index;
	}

	/// <summary>
	/// Turns on the radio button under the first child of the chosen item and turns off the rest;
	/// items without a radio button are skipped.
	/// </summary>
	public void SetSelectedItem(int itemIndex)
	{
		for (int i = 0; i < this.m_ObjPrfScrSelList.Count; i++)
		{
			IUIListObject item = this.m_ObjPrfScrSelList.GetItem(i);
			UIRadioBtn component = item.transform.GetChild(0).GetComponent<UIRadioBtn>();
			if (component != null)
			{
				if (i == itemIndex)
				{
					component.Value = true;
				}
				else
				{
					component.Value = false;
				}
			}
		}
	}

	public void UpdateScrollArrows()
	{
	}

	/// <summary>
	/// Moves the selector one step; ScrollItem's clamp keeps repeated presses at the ends from
	/// going past 1 or Count-2.
	/// </summary>
	public void Scroll_UpArrow(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		this.m_iScrollItemIndex--;
		this.m_iScrollItemIndex = this.ScrollItem(this.m_iScrollItemIndex);
	}

	public void Scroll_DownArrow(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		this.m_iScrollItemIndex++;
		this.m_iScrollItemIndex = this.ScrollItem(this.m_iScrollItemIndex);
	}

	/// <summary>
	/// Records where the selector came to rest so later arrow presses step from there.
	/// </summary>
	public void ProfileScrollListSelectorSnap(IUIObject obj)
	{
		UIListItemContainer component = obj.transform.GetComponent<UIListItemContainer>();
		this.m_iScrollItemIndex = component.Index;
		this.UpdateScrollArrows();
	}

	/// <summary>
	/// Chooses the tab by the name of the item's first grandchild: "achievementicon" means
	/// achievements, and any other name means statistics. It then redraws the tab and stores the
	/// item's list index as the static m_iIndex.
	/// </summary>
	private void SnapFunctionality(int itemIndex)
	{

		IUIListObject item = this.m_ObjPrfScrSelList.GetItem(itemIndex);
		if (item == null)
		{
			// An index with no item leaves the tab, header and selection untouched.
			return;
		}
		this.m_tShareButton.gameObject.SetActive(false);
		Transform child = item.transform.GetChild(0).GetChild(0);
		string name = child.gameObject.name;
		if (name.Equals("achievementicon"))
		{
			ProfileScreen.m_CurrentProfileScreen = eProfileScreens.ACHIEVMENT;
			this.m_tShareButton.gameObject.SetActive(false);
		}
		else
		{
			ProfileScreen.m_CurrentProfileScreen = eProfileScreens.STATISTICS;
			this.m_tShareButton.gameObject.SetActive(false);
			if (Globals.gRGAEnable)
			{
				// Analytics event sent only when analytics are turned on globally.
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Achievements", "Statistics", string.Empty, string.Empty, string.Empty);
			}
		}
			this.ShowProfileScreen();
		UIListItemContainer component = item.transform.GetComponent<UIListItemContainer>();

		// The container's own Index is used, not itemIndex, and that value also picks the radio
		// button to light.
		ProfileScreen.m_iIndex = component.Index;
		this.SetSelectedItem(ProfileScreen.m_iIndex);
	}

	/// <summary>
	/// The first call after setup is silent, since FirstCalltoChangeDelegate is cleared here rather
	/// than a tap sound being played.
	/// </summary>
	public void ProfileScrollistSelectorItemClicked(IUIObject obj)
	{
		if (!this.FirstCalltoChangeDelegate)
		{
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		}
		else
		{
			this.FirstCalltoChangeDelegate = false;
		}
		// The clicked control sits two levels under its list container, so the parent is taken
		// twice.
		UIListItemContainer component = this.m_ObjPrfScrSelList.LastClickedControl.transform.parent.transform.parent.GetComponent<UIListItemContainer>();
		if (component != null)
		{
			int index = component.Index;
			// Parses the numeric string into the enum, which assumes list position equals the enum
			// value; SnapFunctionality then sets the tab again from the icon name.
			ProfileScreen.m_CurrentProfileScreen = (eProfileScreens)Enum.Parse(typeof(eProfileScreens), index.ToString());
			this.SnapFunctionality(index);
		}
	}

	/// <summary>
	/// Both lists are built every time, and the current tab chooses which one is visible.
	/// </summary>
	private void CreateProfileList()
	{
		this.CreateAchievementList();
		this.CreateStatisticsList();
		this.m_shareTxt.Text = BaseScreen.GetValueText("share_txt");
		this.ShowProfileScreen();
	}

	private void ShowProfileScreen()
	{
		switch (ProfileScreen.m_CurrentProfileScreen)
		{
		case eProfileScreens.ACHIEVMENT:
		
			if (this.m_boolIntroPopUpShown == 0)
			{
				// The handler prefab is passed as the popup's content object; it is placed at the
				// local origin before the popup takes it.
				GameObject tParent = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/photos/handler")) as GameObject;
				BaseScreen.ChangSpriteTextObject(tParent);
				tParent.transform.localPosition = Vector3.zero;
				base.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("intro_pop_Achievement_title"), BaseScreen.GetValueText("intro_pop_Achievement_msg"), tParent, new EZValueChangedDelegate(this.IntroPopupCallBackOK));
			}
			this.m_HeaderText.Text = BaseScreen.GetValueText("ach_header_text");
			this.m_Header.gameObject.SetActive(true);

			// Refreshes and then shows the achievement list, hiding the statistics list and
			// scrollers.
			this.UpdateAchievementStatus();
			this.EnableAchScreen();
			
			break;

		case eProfileScreens.STATISTICS:
			{
				this.m_HeaderText.Text = BaseScreen.GetValueText("stats_header_text");
				this.m_Header.gameObject.SetActive(true);
				this.UpdateStatsStatus();
				this.EnableStatsScreen();
				break;
			}
		}
		// Runs the base screen's sprite text update after either tab is drawn.
		this.ChangSpriteTextObject();
	}

	private void EnableAchScreen()
	{
		// With zero unlocked achievements the share control is disabled and its label and icon
		// greyed.
		if (Achievement.Instance.NoOfAchievemntUnlocked() <= 0)
		{
			this.m_tShareButton.controlIsEnabled = false;
			this.m_shareTxt.SetColor(this.DISABLED_TEXT_COLOR);
			this.m_objShareicon.SetColor(this.DISABLED_TEXT_COLOR);
		}
		else
		{
			this.m_tShareButton.controlIsEnabled = true;
			this.m_shareTxt.SetColor(this.ACTIVE_TEXT_COLOR);
			this.m_objShareicon.SetColor(this.ACTIVE_TEXT_COLOR);
		}
		this.m_ObjAchList.transform.gameObject.SetActive(true);
		this.m_ObjStatsList.transform.gameObject.SetActive(false);
		this.m_transAchlistscroller.gameObject.SetActive(true);
		this.m_transStatslistscroller.gameObject.SetActive(false);
	}

	/// <summary>
	/// Builds one row per achievement chain in m_dAchievementSequence. The row shows the first
	/// entry that is not both achieved and collected, or the last entry marked completed when every
	/// entry is done, and an empty chain adds no row. A single container template is created,
	/// cloned per row and destroyed at the end.
	/// </summary>
	private void CreateAchievementList()
	{
		// Holds the first chain index that has a reward waiting to be collected, or -1; the list
		// scrolls to it afterwards.
		int num = -1;
		bool flag = false;
		int count = Achievement.Instance.m_dAchievementSequence.Count;
		string @string = "menuprefabs/profile_screen/achievement/achievement";
		GameObject gameObject = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/achievement/achcontainer")) as GameObject;
		gameObject.name = "achicontainer";
		BaseScreen.ChangSpriteTextObject(gameObject);
		for (int i = 0; i < count; i++)
		{
			List<eAchievement> list = Achievement.Instance.m_dAchievementSequence[i];
			int count2 = list.Count;
			for (int j = 0; j < count2; j++)
			{
				// An enum value of 4 loads prefab "achievement4" and the text keys "Achievement5"
				// and "Achievement5_Disc", because the keys are offset by one.
				eAchievement eAchievement = Achievement.Instance.m_dAchievementSequence[i][j];
				Achievement.AchivementData achivementData = Achievement.Instance.m_dAchievementData[eAchievement];
				// This entry is the one the row represents; the break below stops the chain so
				// later entries are not shown.
				if (!achivementData.isAchieved || !achivementData.reward_collected)
				{
					int num2 = (int)eAchievement;
					GameObject gameObject2 = UnityEngine.Object.Instantiate(gameObject);
					gameObject2.name = "achicontainer";
					gameObject2.name += num2.ToString();
					GameObject gameObject3 = UnityEngine.Object.Instantiate(AssetBundles.LoadResource(@string + num2)) as GameObject;
					BaseScreen.ChangSpriteTextObject(gameObject3);
					Transform transform = gameObject2.transform.Find("bg");
					SpriteText component = gameObject2.transform.Find("name").GetComponent<SpriteText>();
					component.Text = BaseScreen.GetValueText("Achievement" + (num2 + 1));
					SpriteText component2 = gameObject2.transform.Find("protext").GetComponent<SpriteText>();
					component2.Text = BaseScreen.GetValueText("Achievement" + (num2 + 1) + "_Disc");
					gameObject3.transform.parent = transform.transform;
					gameObject3.transform.localPosition = new Vector3(-12.75f, -0.0104f, -1f);
					// Achieved but uncollected gets the reward amount and a collect button;
					// achieved and collected never reaches here, because the outer test excludes
					// it.
					if (achivementData.isAchieved)
					{
						gameObject3.GetComponent<UIButton>().controlIsEnabled = true;
						if (!achivementData.reward_collected)
						{
							if (num == -1)
							{
								num = i;
							}
							GameObject gameObject4 = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/achievement/reward")) as GameObject;
							gameObject4.name = "reward";
							BaseScreen.ChangSpriteTextObject(gameObject4);
							Transform transform2 = gameObject4.transform.Find("reward_txt");
							SpriteText component3 = transform2.GetComponent<SpriteText>();
							component3.Text = BaseScreen.GetValueText("reward_txt");
							Transform transform3 = gameObject4.transform.Find("reward_value");
							SpriteText component4 = transform3.GetComponent<SpriteText>();
							component4.Text = achivementData.reward.ToString();
							// Any reward_type other than "Coins" gets the cash icon.
							if (achivementData.reward_type == "Coins")
							{
								GameObject gameObject5 = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/coin_icon")) as GameObject;
								gameObject5.transform.localPosition = new Vector3(9.45f, 0.74f, -1f);
								gameObject5.transform.parent = gameObject4.transform;
							}
							else
							{
								GameObject gameObject6 = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/cash_icon")) as GameObject;
								gameObject6.transform.localPosition = new Vector3(9.45f, 0.74f, -1f);
								gameObject6.transform.parent = gameObject4.transform;
							}
							gameObject4.transform.parent = gameObject2.transform;
							GameObject gameObject7 = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/achievement/collect_reward")) as GameObject;
							gameObject7.name = "collect_reward";
							// The collect button's parent is the row container, which
							// CallBackAchCollectReward relies on to find the chain index.
							gameObject7.GetComponent<UIButton>().SetValueChangedDelegate(new EZValueChangedDelegate(this.CallBackAchCollectReward));
							BaseScreen.ChangSpriteTextObject(gameObject7);
							gameObject7.transform.GetComponentInChildren<SpriteText>().Text = BaseScreen.GetValueText("reward_collect_btn_text");
							gameObject7.transform.parent = gameObject2.transform;
						}
					}
					else
					{
						gameObject3.GetComponent<UIButton>().controlIsEnabled = false;
						GameObject gameObject8 = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/achievement/reward")) as GameObject;
						gameObject8.name = "reward";
						BaseScreen.ChangSpriteTextObject(gameObject8);
						Transform transform4 = gameObject8.transform.Find("reward_txt");
						SpriteText component5 = transform4.GetComponent<SpriteText>();
						component5.Text = BaseScreen.GetValueText("reward_txt");
						Transform transform5 = gameObject8.transform.Find("reward_value");
						SpriteText component6 = transform5.GetComponent<SpriteText>();
						component6.Text = achivementData.reward.ToString();
						if (achivementData.reward_type == "Coins")
						{
							GameObject gameObject9 = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/coin_icon")) as GameObject;
							gameObject9.transform.localPosition = new Vector3(9.45f, 0.74f, -1f);
							gameObject9.transform.parent = gameObject8.transform;
						}
						else
						{
							GameObject gameObject10 = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/cash_icon")) as GameObject;
							gameObject10.transform.localPosition = new Vector3(9.45f, 0.74f, -1f);
							gameObject10.transform.parent = gameObject8.transform;
						}
						gameObject8.transform.parent = gameObject2.transform;
						GameObject gameObject11 = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/achievement/progress_bar")) as GameObject;
						Transform transform6 = gameObject11.transform.Find("progress_fill").transform;
						// Fill fraction is progress over maximum, capped at 1: 3 of 5 scales the
						// fill to 0.6, while 7 of 5 fills fully but the label still reads "7/5".
						float num3 = (float)achivementData.current_progress / (float)achivementData.max_progress;
						if (num3 > 1f)
						{
							num3 = 1f;
						}
						transform6.localScale = new Vector3(num3, 1f, 1f);
						SpriteText component7 = gameObject11.transform.Find("progress_text").GetComponent<SpriteText>();
						component7.Text = achivementData.current_progress.ToString() + "/" + achivementData.max_progress.ToString();
						gameObject11.transform.parent = gameObject2.transform;
					}
					this.m_ObjAchList.AddItem(gameObject2);
					break;
				}
				// Reached only when every entry of the chain so far was achieved and collected; on
				// the last entry that chain gets a completed row.
				if (j >= count2 - 1)
				{
					int num4 = (int)eAchievement;
					GameObject gameObject12 = UnityEngine.Object.Instantiate(gameObject);
					gameObject12.name = "achicontainer";
					gameObject12.name += num4.ToString();
					GameObject gameObject13 = UnityEngine.Object.Instantiate(AssetBundles.LoadResource(@string + num4)) as GameObject;
					Transform transform7 = gameObject12.transform.Find("bg");
					SpriteText component8 = gameObject12.transform.Find("name").GetComponent<SpriteText>();
					component8.Text = BaseScreen.GetValueText("Achievement" + (num4 + 1));
					SpriteText component9 = gameObject12.transform.Find("protext").GetComponent<SpriteText>();
					component9.Text = BaseScreen.GetValueText("Achievement" + (num4 + 1) + "_Disc");
					gameObject13.transform.parent = transform7.transform;
					gameObject13.transform.localPosition = new Vector3(-12.75f, -0.0104f, -1f);
					GameObject gameObject14 = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/achievement/ach_completed_txt")) as GameObject;
					SpriteText component10 = gameObject14.transform.GetComponent<SpriteText>();
					BaseScreen.ChangSpriteTextObject(gameObject14);
					component10.Text = BaseScreen.GetValueText("ach_completed_text");
					gameObject14.transform.parent = gameObject12.transform;
					this.m_ObjAchList.AddItem(gameObject12);
				}
			}
		}
		// Jumps to the first chain with a reward to collect so it is in view, otherwise to the
		// top.
		if (num == -1)
		{
			this.m_ObjAchList.ScrollToItem(0, 0.5f);
		}
		else
		{
			this.m_ObjAchList.ScrollToItem(num, 0.5f);
		}
		// Destroys only the template; the clones added to the list stay.
		UnityEngine.Object.Destroy(gameObject);
	}

	/// <summary>
	/// Replaces the row at container_no with a fresh row for NextAch, keeping the list's scroll
	/// position. The three branches match the build states: locked with progress, collectable with
	/// a button, or completed.
	/// </summary>
	private void UpdateAchievementList(int container_no, eAchievement NextAch, Achievement.AchivementData NextAchData)
	{
		float scrollPosition = this.m_ObjAchList.ScrollPosition;
		// Removing before inserting keeps the row count and indexes unchanged, so container_no
		// still maps to the same chain.
		this.m_ObjAchList.RemoveItem(container_no, true);
		int num = (int)NextAch;
		GameObject gameObject = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/achievement/achcontainer")) as GameObject;
		// Named with the row index here, while CreateAchievementList names rows with the enum
		// value.
		gameObject.name = "achicontainer" + container_no;
		BaseScreen.ChangSpriteTextObject(gameObject);
		GameObject gameObject2 = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/achievement/achievement" + num)) as GameObject;
		Transform transform = gameObject.transform.Find("bg");
		SpriteText component = gameObject.transform.Find("name").GetComponent<SpriteText>();
		component.Text = BaseScreen.GetValueText("Achievement" + (num + 1));
		SpriteText component2 = gameObject.transform.Find("protext").GetComponent<SpriteText>();
		component2.Text = BaseScreen.GetValueText("Achievement" + (num + 1) + "_Disc");
		gameObject2.transform.parent = transform.transform;
		gameObject2.transform.localPosition = new Vector3(-12.75f, -0.0104f, -1f);
		if (!NextAchData.isAchieved)
		{
			gameObject2.GetComponent<UIButton>().controlIsEnabled = false;
			GameObject gameObject3 = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/achievement/reward")) as GameObject;
			gameObject3.name = "reward";
			BaseScreen.ChangSpriteTextObject(gameObject3);
			Transform transform2 = gameObject3.transform.Find("reward_txt");
			SpriteText component3 = transform2.GetComponent<SpriteText>();
			component3.Text = BaseScreen.GetValueText("reward_txt");
			Transform transform3 = gameObject3.transform.Find("reward_value");
			SpriteText component4 = transform3.GetComponent<SpriteText>();
			component4.Text = NextAchData.reward.ToString();
			if (NextAchData.reward_type == "Coins")
			{
				GameObject gameObject4 = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/coin_icon")) as GameObject;
				gameObject4.transform.localPosition = new Vector3(9.45f, 0.74f, -1f);
				gameObject4.transform.parent = gameObject3.transform;
			}
			else
			{
				GameObject gameObject5 = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/cash_icon")) as GameObject;
				gameObject5.transform.localPosition = new Vector3(9.45f, 0.74f, -1f);
				gameObject5.transform.parent = gameObject3.transform;
			}
			gameObject3.transform.parent = gameObject.transform;
			GameObject gameObject6 = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/achievement/progress_bar")) as GameObject;
			Transform transform4 = gameObject6.transform.Find("progress_fill").transform;
			BaseScreen.ChangSpriteTextObject(gameObject6);
			float num2 = (float)NextAchData.current_progress / (float)NextAchData.max_progress;
			if (num2 > 1f)
			{
				num2 = 1f;
			}
			transform4.localScale = new Vector3(num2, 1f, 1f);
			SpriteText component5 = gameObject6.transform.Find("progress_text").GetComponent<SpriteText>();
			component5.Text = NextAchData.current_progress.ToString() + "/" + NextAchData.max_progress.ToString();
			gameObject6.transform.parent = gameObject.transform;
		}
		else if (NextAchData.isAchieved && !NextAchData.reward_collected)
		{
			GameObject gameObject7 = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/achievement/reward")) as GameObject;
			gameObject7.name = "reward";
			BaseScreen.ChangSpriteTextObject(gameObject7);
			Transform transform5 = gameObject7.transform.Find("reward_txt");
			SpriteText component6 = transform5.GetComponent<SpriteText>();
			component6.Text = BaseScreen.GetValueText("reward_txt");
			Transform transform6 = gameObject7.transform.Find("reward_value");
			SpriteText component7 = transform6.GetComponent<SpriteText>();
			component7.Text = NextAchData.reward.ToString();
			if (NextAchData.reward_type == "Coins")
			{
				GameObject gameObject8 = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/coin_icon")) as GameObject;
				gameObject8.transform.localPosition = new Vector3(9.45f, 0.74f, -1f);
				gameObject8.transform.parent = gameObject7.transform;
			}
			else
			{
				GameObject gameObject9 = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/cash_icon")) as GameObject;
				gameObject9.transform.localPosition = new Vector3(9.45f, 0.74f, -1f);
				gameObject9.transform.parent = gameObject7.transform;
			}
			gameObject7.transform.parent = gameObject.transform;
			GameObject gameObject10 = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/achievement/collect_reward")) as GameObject;
			gameObject10.name = "collect_reward";
			BaseScreen.ChangSpriteTextObject(gameObject10);
			gameObject10.transform.GetComponent<UIButton>().SetValueChangedDelegate(new EZValueChangedDelegate(this.CallBackAchCollectReward));
			gameObject10.transform.GetComponentInChildren<SpriteText>().Text = BaseScreen.GetValueText("reward_collect_btn_text");
			gameObject10.transform.parent = gameObject.transform;
		}
		else
		{
			GameObject gameObject11 = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/achievement/ach_completed_txt")) as GameObject;
			BaseScreen.ChangSpriteTextObject(gameObject11);
			SpriteText component8 = gameObject11.transform.GetComponent<SpriteText>();
			component8.Text = BaseScreen.GetValueText("ach_completed_text");
			gameObject11.transform.parent = gameObject.transform;
		}
		UIListItemContainer component9 = gameObject.transform.GetComponent<UIListItemContainer>();
		// Reinserted at the same index, then the saved scroll position is restored so the list
		// does not jump.
		this.m_ObjAchList.InsertItem(component9, container_no);
		this.m_ObjAchList.ScrollListTo(scrollPosition);
		this.m_ObjAchList.UpdateCamera();
	}

	private void UpdateAchievementStatus()
	{
	}

	/// <summary>
	/// Credits the reward for the tapped row. The chain is found from the container index, and the
	/// first achieved but uncollected entry in it is the one paid out.
	/// </summary>
	private void CallBackAchCollectReward(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		UIListItemContainer component = obj.transform.parent.GetComponent<UIListItemContainer>();
		int index = component.Index;
		List<eAchievement> list = Achievement.Instance.m_dAchievementSequence[index];
		Achievement.AchivementData achivementData = null;
		eAchievement eAchievement = eAchievement.Achievement0;
		// Counts the entries passed before the match, so it ends as the matched entry's position
		// in the chain.
		int num = 0;
		foreach (eAchievement current in list)
		{
			achivementData = Achievement.Instance.m_dAchievementData[current];
			if (achivementData.isAchieved && !achivementData.reward_collected)
			{
				eAchievement = current;
				break;
			}
			num++;
		}
		// Coins and Cash go to separate balances; any other reward_type credits nothing but is
		// still marked collected below.
		if (achivementData.reward_type == "Coins")
		{
			if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
			{
				Dictionary<string, long> dictionary = new Dictionary<string, long>();
				// The conversion tracker is told of the reward source and amount before the
				// balance changes.
				dictionary.Add("ACHIVEMENT", -1);
				dictionary.Add("SILVER_COINS_SOURCE", (long)((int)achivementData.reward));
				RGGameOfWhalesManager.Converting("ACHIVEMENT", dictionary);
			}
			SecureData.UserData.Instance.Balance.AddCoins((int)achivementData.reward);
		}
		else if (achivementData.reward_type == "Cash")
		{
			if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
			{
				Dictionary<string, long> dictionary2 = new Dictionary<string, long>();
				dictionary2.Add("ACHIVEMENT", -1);
				dictionary2.Add("GOLD_POINTS_SOURCE", (long)((int)achivementData.reward));
				RGGameOfWhalesManager.Converting("ACHIVEMENT", dictionary2);
			}
			SecureData.UserData.Instance.Balance.AddCash((int)achivementData.reward);
		}
		// The flag is set in memory and persisted, so a rebuild of the list will not offer this
		// reward again.
		achivementData.reward_collected = true;
		PlayerPrefData.SetAchRewardColleted(eAchievement);
		this.m_objProfileScreenHandle.UpdateUserDataOnScreen();
		// The row moves on to the next entry of the chain: in chain [A, B, C], collecting B shows
		// C. Collecting the last entry redraws that entry, which now falls into the completed
		// branch.
		if (num < list.Count - 1)
		{
			eAchievement eAchievement2 = list[num + 1];
			Achievement.AchivementData achievementData = Achievement.Instance.m_dAchievementData[eAchievement2];
			this.UpdateAchievementList(index, eAchievement2, achievementData);
		}
		else
		{
			this.UpdateAchievementList(index, eAchievement, achivementData);
		}
		if (Globals.gRGAEnable)
		{
			string str = eAchievement.ToString();
			if (achivementData.reward_type == "Coins")
			{
				// The action string is the achievement name followed by ten semicolons and
				// "Source"; "1" marks coins and "3" marks cash, followed by the amount and the new
				// balance.
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Achievements_CReward", str + ";;;;;;;;;;Source", "1", achivementData.reward.ToString(), SecureData.UserData.Instance.Balance.Coins.ToString());
			}
			else
			{
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Achievements_CReward", str + ";;;;;;;;;;Source", "3", achivementData.reward.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
			}
		}
	}

	/// <summary>
	/// Unlike the achievements tab, the share control is always enabled here.
	/// </summary>
	private void EnableStatsScreen()
	{
		this.m_ObjAchList.transform.gameObject.SetActive(false);
		this.m_ObjStatsList.transform.gameObject.SetActive(true);
		this.m_tShareButton.controlIsEnabled = true;
		this.m_shareTxt.SetColor(this.ACTIVE_TEXT_COLOR);
		this.m_objShareicon.SetColor(this.ACTIVE_TEXT_COLOR);
		this.m_transAchlistscroller.gameObject.SetActive(false);
		this.m_transStatslistscroller.gameObject.SetActive(true);
	}

	/// <summary>
	/// Adds one row per entry in m_dStatisticsSequence, in that order, which UpdateStatsStatus
	/// relies on when it matches row i to entry i.
	/// </summary>
	private void CreateStatisticsList()
	{
		int count = Statistics.Instance.m_dStatisticsSequence.Count;
		string @string = "menuprefabs/profile_screen/statistics/stat";
		GameObject gameObject = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/statistics/statcontainer")) as GameObject;
		gameObject.name = "statcontainer";
		BaseScreen.ChangSpriteTextObject(gameObject);
		for (int i = 0; i < count; i++)
		{
			int num = (int)Statistics.Instance.m_dStatisticsSequence[i];
			GameObject gameObject2 = UnityEngine.Object.Instantiate(gameObject);
			gameObject2.name = "statcontainer_";
			gameObject2.name += num.ToString();

			// The container and its icon go on the "UISHAREFB" layer, so cameras that cull by
			// layer can pick these rows out.
			gameObject2.layer = LayerMask.NameToLayer("UISHAREFB");
			GameObject gameObject3 = UnityEngine.Object.Instantiate(AssetBundles.LoadResource(@string + num)) as GameObject;
			BaseScreen.ChangSpriteTextObject(gameObject3);
			gameObject3.layer = LayerMask.NameToLayer("UISHAREFB");
			Transform transform = gameObject2.transform.Find("bg");
			SpriteText component = gameObject2.transform.Find("name").GetComponent<SpriteText>();
			// The statistic's enum name is the text key for its label.
			component.Text = BaseScreen.GetValueText(Statistics.Instance.m_dStatisticsSequence[i].ToString());
			SpriteText component2 = gameObject2.transform.Find("value_right").GetComponent<SpriteText>();
			component2.Text = this.getStatsValue(Statistics.Instance.m_dStatisticsSequence[i]);
			gameObject3.transform.parent = transform.transform;
			gameObject3.transform.localPosition = new Vector3(-12.75f, -0.0104f, -1f);
			this.m_ObjStatsList.AddItem(gameObject2);
		}
		this.m_ObjStatsList.ScrollToItem(0, 0.5f);
		UnityEngine.Object.Destroy(gameObject);
	}

	private void UpdateStatsStatus()
	{
		// Rewrites every value from the current statistics without rebuilding the rows.
		for (int i = 0; i < this.m_ObjStatsList.Count; i++)
		{
			IUIListObject item = this.m_ObjStatsList.GetItem(i);
			SpriteText component = item.gameObject.transform.Find("value_right").GetComponent<SpriteText>();
			component.Text = this.getStatsValue(Statistics.Instance.m_dStatisticsSequence[i]);
		}
	}

	/// <summary>
	/// Returns display text for one statistic; Statistics2, Statistics3 and any other value not
	/// listed stay "0".
	/// </summary>
	private string getStatsValue(eStatistics estat)
	{
		string text = "0";
		switch (estat)
		{
		case eStatistics.Statistics1:
		{
			double totalSeconds = (double)CustomRealTimer.getCustomRealTime();
			TimeSpan ts = TimeSpan.FromSeconds(totalSeconds);
			text = ts.Hours.ToString("#00") + ":" + ts.Minutes.ToString("#00") + ":" + ts.Seconds.ToString("#00");
			break;
		}
		case eStatistics.Statistics2:
			break;
		case eStatistics.Statistics3:
			break;
		case eStatistics.Statistics4:
			text = StatsData.Instance.TotalChampionshipBelts.ToString();
			break;
		case eStatistics.Statistics5:
			text = StatsData.Instance.TotalGrindCurrencyEarnedCash.ToString();
			break;
		case eStatistics.Statistics6:
			text = StatsData.Instance.TotalGrindCurrencyEarnedCoin.ToString();
			break;
		case eStatistics.Statistics7:
			// Shown as won over lost, where lost is total minus won: 10 fights with 7 won gives "7
			// / 3".
			text = StatsData.Instance.TotalNoOfFightsWon + " / " + (StatsData.Instance.TotalNoOfFights - StatsData.Instance.TotalNoOfFightsWon);
			break;
		case eStatistics.Statistics8:
			text = "000 / 000";
			break;
		case eStatistics.Statistics9:
			text = "000 / 000";
			break;
		case eStatistics.Statistics10:
			text = StatsData.Instance.TotalRobotBought.ToString();
			break;
		}
		return text;
	}

	/// <summary>
	/// Shares whichever tab is visible: achievements post the unlocked count, statistics take a 600
	/// by 418 capture.
	/// </summary>
	private void ShareProfileFeeds()
	{
		if (this.m_ObjAchList.gameObject.activeInHierarchy)
		{
			FBFeedsEventHandler.Instance.FBShareWallPosting_ACHIEVEMENTS(Achievement.Instance.NoOfAchievemntUnlocked());
			if (Globals.gRGAEnable)
			{
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Achievements_Share", Achievement.Instance.NoOfAchievemntUnlocked().ToString(), string.Empty, string.Empty, string.Empty);
			}
		}
		else if (this.m_ObjStatsList.gameObject.activeInHierarchy)
		{
			int width = 600;
			int height = 418;
			string type = "stats";
			object[] parms = new object[]
			{
				width,
				height,
				type
			};
			// Started by name, which passes only one argument, so width, height and type are
			// packed into a single object array.
			base.StartCoroutine("TakeScreenShot", parms);
		}
	}

	private void OnTapShareButton(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		// With no connection only a warning popup appears and nothing is shared.
		if (Utility.CheckInternetConnection())
		{
			if (MyFaceBook.Instance.IsSessionValid) {
				this.ShareProfileFeeds ();
			} else {
				// A failed login does nothing; a successful one grants the one-time connect reward
				// if not yet given and then shares.
				MyFaceBook.Instance.Login (delegate(bool status) {
					if (status) {
						// FacebookRewardGiven going from 0 to 1 makes the cash reward a one-time
						// grant.
						if (Globals.FacebookRewardGiven == 0) {
							if (RGGameOfWhalesManager.IsGameOfWhalesEnable) {
								Dictionary<string,long> dictionary = new Dictionary<string,long> ();
								dictionary.Add ("FB_SHARE_REWARD", -1);
								dictionary.Add ("GOLD_COINS_SOURCE", Globals.FacebookRewardCash);
								RGGameOfWhalesManager.Converting ("FB_SHARE_REWARD", dictionary);
							}
							SecureData.UserData.Instance.Balance.AddCash (Globals.FacebookRewardCash);
							if (Globals.gRGAEnable) {
								RalletecMobileAnalyticsManager.getInstance ().SendEvent ("FB_Connect_Success", "FB_Connect_Success;;;;;;;;;;Source", "3", Globals.FacebookRewardCash.ToString (), SecureData.UserData.Instance.Balance.Cash.ToString ());
							}
							Globals.FacebookRewardGiven = 1;

							// Null check because the callback can arrive later than the tap that
							// started it.
							if (this.m_objProfileScreenHandle != null) {
								this.m_objProfileScreenHandle.UpdateUserDataOnScreen ();
							}
						} else {
							if (Globals.gRGAEnable) {
								RalletecMobileAnalyticsManager.getInstance ().SendEvent ("FB_Connect_Success", "Statistics", string.Empty, string.Empty, string.Empty);
							}
						}
						this.ShareProfileFeeds ();
					}
				});
			}
		}
		else
		{
			base.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"), BaseScreen.GetValueText("no_internet_msg"), null, new EZValueChangedDelegate(this.CallBackOK));
		}
	}

	private void CallBackFacebookloginSession()
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("callback after login");
		}
		if (this.m_ObjAchList.gameObject.activeInHierarchy)
		{
			FBFeedsEventHandler.Instance.FBShareWallPosting_ACHIEVEMENTS(Achievement.Instance.NoOfAchievemntUnlocked());
		}
	}

	private void CallBackOK(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		this.ClosePopUpMessage();
	}

	/// <summary>
	/// Saves the flag so the achievements intro popup is not shown again on later visits.
	/// </summary>
	private void IntroPopupCallBackOK(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		this.m_boolIntroPopUpShown = 1;
		CustomPlayerPref.SetInt("Achievement_Intro_Popup", this.m_boolIntroPopUpShown, true);
		this.ClosePopUpMessage();
	}

	/// <summary>
	/// Renders the chosen camera into a temporary render texture, copies it into a texture, stores
	/// it as PNG bytes and uploads them. It waits a quarter second before the upload and again
	/// before the confirmation popup.
	/// </summary>
	private IEnumerator TakeScreenShot(object[] parms)
	{
		int width = (int)parms[0];
		int height = (int)parms[1];
		string type = (string)parms[2];

		Rect myRect = new Rect(0f, 0f, (float)width, (float)height);
		// Waiting for the end of frame lets the current frame finish drawing before the capture.
		yield return new WaitForEndOfFrame();
		Texture2D screenShot = new Texture2D(width, height, TextureFormat.RGB24, false);
		RenderTexture rt = RenderTexture.GetTemporary(width, height, 24);
		// ReadPixels reads from the active render texture, so it is set here and cleared after the
		// copy.
		RenderTexture.active = rt;
		Camera cam = this.m_camProfileScreenCamera;
		// "trophy" captures through the main GUI camera instead of the profile snap camera.
		if (Globals.Equals(type, "trophy"))
		{
			cam = GameObject.Find("GUICamera").GetComponent<Camera>();
		}
		cam.targetTexture = rt;
		// HDR is turned off for the render into the 24-bit depth temporary texture.
		cam.hdr = false;
		cam.Render();
		cam.targetTexture = null;
		screenShot.ReadPixels(new Rect(0f, 0f, (float)width, (float)height), 0, 0);
		RenderTexture.active = null;
		RenderTexture.ReleaseTemporary(rt);
		this.snapshot_bytes = screenShot.EncodeToPNG();
		Destroy(screenShot);
		yield return new WaitForSeconds(0.25f);
		// Only the profile snap camera is turned off again; the GUI camera used for "trophy" stays
		// on.
		if (!Globals.Equals(type, "trophy"))
		{
			cam.enabled = false;
		}
		this.ShareReportScreenShotOnFB();
		yield return new WaitForSeconds(0.25f);
		this.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, null, BaseScreen.GetValueText("facebook_result_share_response"), new EZValueChangedDelegate(this.TakeScreenShotCompletion));
		UnityEngine.Object.Destroy(screenShot);
		yield break;
	}

	private void TakeScreenShotCompletion(IUIObject obj)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("TakeScreenShotCompletion");
		}
		if (Globals.gRGAEnable)
		{
			RalletecMobileAnalyticsManager.getInstance().SendEvent("FB_Share", "Statistics", string.Empty, string.Empty, string.Empty);
		}
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		this.ClosePopUpMessage();
	}

	/// <summary>
	/// Uploads snapshot_bytes with an empty message; the result callback ignores any error text.
	/// </summary>
	private void ShareReportScreenShotOnFB()
	{
		string text = string.Empty;
		MyFaceBook.Instance.FacebookImagePosting(this.snapshot_bytes, text, delegate (string error)
		{
		});
	}

	/// <summary>
	/// Pairs a transform with a stored position.
	/// </summary>
	private class TophyHighlightTrans
	{
		public Transform trans;

		public Vector3 orignalpos = default(Vector3);
	}
}
