/*
 * Shows the quest popup for the currently selected tag roster entry. On Start it finds the
 * TagUIController and TagRosterScreen scene objects by name. ShowScreen activates the popup and
 * fills it from that roster screen's m_questData: the robot card texture, rank, upper-cased name,
 * header and localized quest description. Both buttons close the popup through the controller.
 */
using UnityEngine;
using System;

public class TagQuestPopup : PopupMessageScreen
{
    TagUIController			m_objTagControllerHandle;
	public TagRosterScreen  m_objTagRosterScreen;
    // Use this for initialization
    void Start()
    {
        base.Start();
        GetAllHandler();
        InitScreen();
    }

    // Update is called once per frame
    void Update()
    {
    }


    public void GetAllHandler()
    {
        if (m_objTagControllerHandle == null)
        {
            // The controller is looked up once and cached, while the roster screen on the next
            // line is fetched again on every call.
            m_objTagControllerHandle = GameObject.Find("TagUIController").GetComponent<TagUIController>();
        }
		m_objTagRosterScreen = GameObject.Find("TagRosterScreen").GetComponent<TagRosterScreen>();
    }

    private void InitScreen()
    {
    }

    public void ShowScreen()
    {
        gameObject.SetActive(true);
        // PopulateData runs on every opening, so the popup always reflects the roster screen's
        // current quest data; the sprite text pass is applied after the texts are filled.
        PopulateData();
        BaseScreen.ChangSpriteTextObject(gameObject);
    }

    public void HideScreen()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// For populating data in selected robots BIO popup
    /// </summary>
    public void PopulateData()
    {
        Transform _robot_img = Utility.FindTransform(transform, "robot_img");
        Texture _tex = null;
        _robot_img.gameObject.SetActive(true);
        // The card path is built from the robot name, e.g. a robot named R loads
        // robotscards_ab/robot_bios_cards_medium/R_card_0.
        string imgPath = "robotscards_ab/robot_bios_cards_medium/" + m_objTagRosterScreen.m_questData.robotName + "_card_0";
        _tex = AssetBundles.LoadResource(imgPath, null, typeof(Texture)) as Texture;

		SpriteText rankText = Utility.FindTransform(transform, "rank").GetComponent<SpriteText>();
        // The rank shown is the robot's base-stage rank in the BRONZE league, prefixed with an
        // asterisk.
        rankText.Text = "*" + CRobotsInfo.Instance.GetRobotAPS(m_objTagRosterScreen.m_questData.robotName, eLeague.BRONZE, eUpgradeStage.Base).Rank;

		SpriteText nameText = Utility.FindTransform(transform, "robot_name").GetComponent<SpriteText>();
        nameText.Text = "" + m_objTagRosterScreen.m_questData.robotName.ToUpper();

		SpriteText quest_header_text = Utility.FindTransform(transform, "quest_header_text").GetComponent<SpriteText>();
		quest_header_text.Text = BaseScreen.GetValueText("quest_popup_header_text");

		SpriteText text = Utility.FindTransform(transform, "pack_description").GetComponent<SpriteText>();
        // quest_popup_text is a format string: placeholder 0 gets the localized challenge name and
        // placeholder 1 the robot name as stored, not upper-cased.
        text.Text = string.Format(BaseScreen.GetValueText("quest_popup_text"), BaseScreen.GetValueText(m_objTagRosterScreen.m_questData.challengeNameKey), m_objTagRosterScreen.m_questData.robotName);

        // If the texture fails to load, the renderer keeps whatever texture it already had.
        if (_tex != null)
            _robot_img.GetComponent<Renderer>().material.SetTexture("_MainTex", _tex);
        
        UIButton _delteBtn = Utility.FindTransform(transform, "roster_delete_btn").GetComponent<UIButton>();
        _delteBtn.gameObject.SetActive(true);
        // The delete and go buttons are wired to the same handler, so either one plays the
        // positive tap sound and closes this popup.
        _delteBtn.SetValueChangedDelegate(CallBackRosterDeleteBtn);

        UIButton _okBtn = Utility.FindTransform(transform, "go_btn").GetComponent<UIButton>();
        _okBtn.gameObject.SetActive(true);
        _okBtn.SetValueChangedDelegate(CallBackRosterDeleteBtn);
    }


    void CallBackRosterDeleteBtn(IUIObject obj)
    {
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
		m_objTagControllerHandle.HideCustomPopUp (ePopupType.TAG_QUEST_POPUP);
	}
}
