/*
 * Lists every key in Arraykeyids with its localized value in a scroll list, so texts can be
 * checked per language. Start runs the base setup and builds the list. OnGUI draws buttons that
 * step the selected language and a Localize button that rebuilds the list. Stepping alone only
 * changes m_eSelectedLanguage, so the texts change only after Localize.
 */
using UnityEngine;

public class testlocalization : BaseScreen
{
	#region Class_Members
		private UIScrollList m_objScroll;
		/// <summary>
		/// Display order follows this array: each row shows its array index before the text, and
		/// adding a key here adds one row.
		/// </summary>
		private string [] Arraykeyids = new string[]{
"welcomebackheader_text",
"createnewprofile_text",
"loadprofile_text",
"loadprofileinfo_text",
"createnewbtn_text",
"createnewprofileinfo_text",
"createprofile_text",
"enterusername_text",
"createbtn_text",
"sign_in_facebook_txt",
"loginInfo_text",
"welcome_text",
"usernamecreated_text",
"user_name_rule1_text",
"user_name_rule2_text",
"maxchar_text",
"welcomeback_text",
"invalidusername_text",
"usernameexist_text",
"profile_not_matching_text",
"fb_error_text",
"pvp_energy_core_txt",
"steel_txt",
"core_text",
"edit_your_team_text",
"total_rating_text",
"difficulty_locking_text",
"select_league_text",
"active_league_text",
"concluded_league_text",
"potion_popup_header",
"potion_popup_desc",
"potion_damage_text",
"potion_damage_desc",
"potion_health_text",
"potion_health_desc",
"potion_sp_text",
"potion_sp_desc",
"duration_text",
"next_round_text",
"replace_potion_text",
"currently_active_text",
"points_text",
"increase_lp_dmg_header",
"increase_lp_dmg_desc",
"reduce_opp_health_header",
"reduce_opp_health_desc",
"final_breath_header",
"final_breath_desc",
"crit_dmg_to_health_header",
"crit_dmg_to_health_desc",
"increase_lp_hp_dmg_header",
"increase_lp_hp_dmg_desc",
"perfect_block_header",
"perfect_block_desc",
"mod_text",
"mod_inventory_text",
"no_leagues_text",
"pvp_leaderboard_condition_text",
"rank_reward_text",
"daily_reward_text",
"current_position_text",
"top_player_text",
"score_text",
"medal_text",
"per_range_text",
"top_text",
"pvp_no_internet_common_header",
"pvp_no_internet_common_msg",
"retry_btn_text",
"no_concluded_leagues_text",
"daily_reward_header_msg",
"daily_reward_bottom_msg",
"reset_in_text",
"score_requirement_text",
"daily_reward_won_msg",
"daily_not_perform_msg",
"daily_reward_miss_msg",
"pb_sync_text_1",
"pb_sync_text_2",
"slect_part_type_text",
"core_requirements_text",
"select_core_to_craft_text",
"select_part_grade_text",
"rank_reward_inbox_msg",
"your_rank_text",
"pvp_mode_txt",
"pb_sync_para_4_text",
"league_fail_desc_text",
"league_cutoff_time_msg",
"series_win_text",
"series_loose_text",
"series_draw_text",
"select_opp_text",
"instant_refresh_text",
"new_items_in_text",
"mod_popup_header",
"swap_robots_text",
"series_matchup_text",
"craft_text",
"cores_text",
"gather_cores_text",
"gather_steel_text",
"gather_cores_steel_text",
"potency_1_text",
"potency_2_text",
"potency_3_text",
"confirm_new_user_message_text",
"rank_reward_disc_text",
"daily_reward_disc_text",
"pvp_backkey_warning_msg",
"insufficient_steel_text",
"fb_login_success_text",
"server_under_maintenece_text",
"pvp_buy_battery_full_msg",
"pvp_free_battery_recharge",
"pvp_battery_exaust_title",
"pvp_battery_popup_title",
"pvp_gacha_energy_core_full",
"pvp_gacha_energy_core_charged",
"pvp_battery_full",
"success_text",
"add_to_onwed_text",
"no_mods_text",
"insufficient_cores_text",
"insufficient_cores_steel_text",
"craft_lock_text",
"craft_lock_header_text",
"pb_sync_text_3",
"pvp_battery_adcolony_text",
"pvp_lock_text",
"pvp_lock_header_text",
"set_no_text",
"potion_text",
"icloud_text",
"device_text",
"compare_data_alert_text",
"icloud_manual_sync_compare_text",
"pvp_leaderboard_rankcondition_text",
"perfection_points_header_text",
"total_points_header_text",
"apple_sync_data_upload_success_text",
"equip_mod_text"
};
	#endregion // Class_Members
	
	#region UNITY_FUNCTIONS
	private void Start ()
	{
		base.Start();
		init();
	}

	private void Update ()
	{
		
	}
	#endregion UNITY_FUNCTIONS
	
	#region HELPER_FUNCTIONS
	private void init()
	{
		// The list is looked up by name, so the scene needs an object named "ScrollList" with a
		// UIScrollList.
		m_objScroll = GameObject.Find("ScrollList").GetComponent<UIScrollList>();
		CreateScrollist();
	}

	private void CreateScrollist()
	{
		// Existing rows are cleared first so pressing Localize replaces the list instead of
		// appending a second copy.
		if(m_objScroll.Count>0)
		{
			m_objScroll.ClearList(true);
		}
		
		// Fonts and the selected language are set up before any label below is created.
		LoadResourcesforFont(false,true);
		ChangeLangauge(m_eSelectedLanguage);
		
		for(int i=0;i<Arraykeyids.Length;i++)
		{	
			// Each row is a new container named after its key, holding one label cloned from the
			// empty_label_item prefab and named with the key plus "c".
			GameObject objItem = new GameObject(Arraykeyids[i]);
			objItem.transform.position = Vector3.zero;
			UIListItemContainer container = objItem.AddComponent<UIListItemContainer>();
			
			GameObject labelObj	=	(GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/empty_label_item") as GameObject);
			labelObj.name = Arraykeyids[i]+"c";
			labelObj.transform.parent = objItem.transform;
			labelObj.GetComponent<SpriteText>().SetCharacterSize(1.0f);
			labelObj.GetComponent<SpriteText>().maxWidth = 25.0f;
			ChangSpriteTextObject(labelObj);
			// For key index 5, the label reads "5." followed by whatever GetValueText returns for
			// that key.
			labelObj.GetComponent<SpriteText>().Text = i +"."+GetValueText(Arraykeyids[i]);
			

			m_objScroll.AddItem(objItem);
		}
		
		// Positions are recomputed once, after all rows are added, rather than after each row.
		m_objScroll.RepositionItems();
	}
	
	private void OnGUI()
	{
		// Buttons sit 125 px from the right edge at y 20, 50 and 80, with the language name drawn
		// below them at 110.
		if(GUI.Button(new Rect(Screen.width-125,20,100,20),"++"))
		{
			// Stepping stops at Russian going up and at English going down, so the language walks
			// the enum values between those two in declaration order.
			if(m_eSelectedLanguage != eLangauges.Russian)
			{
				m_eSelectedLanguage++;	
			}	
		}
		if(GUI.Button(new Rect(Screen.width-125,50,100,20),"--"))
		{
			if(m_eSelectedLanguage != eLangauges.English)
			{
				m_eSelectedLanguage--;	
			}
		}
		// Rebuilds the whole list with the language currently selected.
		if(GUI.Button(new Rect(Screen.width-125,80,100,20),"Localize"))
		{
			CreateScrollist();
		}
		GUI.Label(new Rect(Screen.width-125,110,100,20),m_eSelectedLanguage.ToString());
	}
	#endregion HELPER_FUNCTIONS
}
