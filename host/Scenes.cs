// The scene table: what each scene of the game holds at its root, by name. The classes are named as
// strings and created by reflection, so the host builds while classes are still coming into the build.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		// Build index order: 0 is the splash scene, 1 the intro that RGPermissionPlugin loads.
		public static readonly string[] BuildOrder = { "Splash", "Intro", "Loading", "Video_Logo", "Menu3Dscene",
			"ProfileScene", "InappScene", "TagTeamScene", "LiveEventsScene", "PVPScene" };

		// Scene name -> root objects as "objectName:Class[,Class]".
		static readonly Dictionary<string, string[]> m_Table = new Dictionary<string, string[]>
		{
			// The scene-placed singletons that nothing creates stand in the first scene and keep themselves.
			{ "Splash", new[] { "RGPermissionPlugin:RGPermissionPlugin", "InternetCheker:InternetCheker", "CustomRealTimer:CustomRealTimer",
				"PostProcessControl:PostProcessControl", "MsgFromXcode:MsgFromXcode", "CloudServer:CloudServer", "ABDownloadManager:ABDownloadManager" } },
			{ "Intro", new[] { "IntroVideo:IntroVideo" } },
			{ "Loading", new[] { "Loading:Loading" } },
			{ "Video_Logo", new[] { "LogoVideo:LogoVideo" } },
			{ "Menu3Dscene", new[] { "MusicController:MusicController", "SoundManager:SoundManager", "MainUIController:MainController",
				"ArenaCamera:DealerCameraController,AnimateCamera" } },
			{ "ProfileScene", new[] { "MusicController:MusicController", "SoundManager:SoundManager", "ProfileScreenController:ProfileScreenController" } },
			{ "InappScene", new[] { "MusicController:MusicController", "SoundManager:SoundManager", "InAppUIController:InAppController" } },
			{ "TagTeamScene", new[] { "MusicController:MusicController", "SoundManager:SoundManager", "TagUIController:TagUIController" } },
			{ "LiveEventsScene", new[] { "MusicController:MusicController", "SoundManager:SoundManager", "LiveEventsUIController:LiveEventsUIController" } },
			{ "PVPScene", new[] { "MusicController:MusicController", "SoundManager:SoundManager", "PVPUIController:PVPUIController", "AsyncController:AsyncController" } },
			{ "AssetDataScene", new[] { "AssetDataScreen:AssetDataScreen" } },
		};
		static readonly string[] m_ArenaRoots = { "MusicController:IngameMusicController", "SoundManager:SoundManager", "CrowdSFXManager:CrowdSFXManager",
			"InitGame:InitGame", "InitInGameMenu:InitInGameMenu" };
		// A "parent/child" name places the object under a root named before it.
		static readonly string[] m_VictoryRoots = { "MusicController:MusicController", "SoundManager:SoundManager",
			"victory_menu:VictoryMenuController", "victory_menu/victory_gui_screen:VictoryGUIScreen", "InitVictoryScene:InitVictoryScene" };

		// Prefab path -> what a prefab the game's scripts need holds: ":Class[,Class]" for its root, "child/child:Class[,Class]" for a child.
		static readonly Dictionary<string, string[]> m_Prefabs = new Dictionary<string, string[]>
		{
			{ "menu_scene_prefab/popup_message_screen", new[] { ":PopupMessageScreen" } },
			{ "sdk_prefabs/inapp_framework", new[] { ":InappFrameWork", "inapp_purchase:InappPurchase" } },
			{ "menuprefabs/inapp/plugin/unibill_inapp", new[] { ":Unibill_IAP_EventListener", "inapp_purchase_listener:InappPurchaseListener" } },
			{ "controller_prefabs/ingame_menu", new[] { ":InGameController", "HUD:HUDScreen", "WinScreen:WinScreen", "PauseMenuScreen:PauseMenuScreen",
				"tappableBuffPopUpScreen:TappableBuffPopUpScreen", "gameControllerHelpScreen:GameControllerHelpScreen",
				"qte_attack/qte_tap_anim_attack:UIButton", "qte_defence/qte_tap_anim_defence:UIButton" } },
			{ "ingame_menuprefabs/controls/controls", new[] { "joystick:DpadJoystick", "LeftPunchButton:PackedSprite,ActionButton", "RightPunchButton:PackedSprite,ActionButton",
				"BlockButton:PackedSprite,ActionButton", "SpecialButton:PackedSprite,ActionButton" } },
			{ "countdown/countdown", new[] { ":Countdown" } },
			{ "countdown/countdown_timer", new[] { ":TimerAnimation" } },
			{ "ingame_menuprefabs/tappablebuffs_prefabs/buff_indicator_FULL_HEALTH", new[] { "child_buff_indicator_FULL_HEALTH:InstantaneousTappableBuff" } },
			{ "ingame_menuprefabs/tappablebuffs_prefabs/buff_indicator_FULL_BATTLEGUAGE", new[] { "child_buff_indicator_FULL_BATTLEGUAGE:InstantaneousTappableBuff" } },
			{ "ingame_menuprefabs/tappablebuffs_prefabs/buff_indicator_DOUBLE_DAMAGE", new[] { "child_buff_indicator_DOUBLE_DAMAGE:TimerBasedTappableBuff" } },
			{ "ingame_menuprefabs/tappablebuffs_prefabs/buff_indicator_FULL_DEFENSE", new[] { "child_buff_indicator_FULL_DEFENSE:TimerBasedTappableBuff" } },
			{ "ingame_menuprefabs/tappablebuffs_prefabs/buff_btn_FULL_HEALTH", new[] { ":UIButton,TappableBuffButton" } },
			{ "ingame_menuprefabs/tappablebuffs_prefabs/buff_btn_FULL_BATTLEGUAGE", new[] { ":UIButton,TappableBuffButton" } },
			{ "ingame_menuprefabs/tappablebuffs_prefabs/buff_btn_DOUBLE_DAMAGE", new[] { ":UIButton,TappableBuffButton" } },
			{ "ingame_menuprefabs/tappablebuffs_prefabs/buff_btn_FULL_DEFENSE", new[] { ":UIButton,TappableBuffButton" } },
			{ "prefabs3D/specialcamera", new[] { "SpecialCamera:SpecialCamera" } },
			// The enter button sits two levels under its difficulty slot (the game reads the slot's name from the button).
			{ "menuprefabs/LiveEvents/difficulty_container", new[] { "container_0/difficulty_info/buttons/enter_btn:UIButton", "container_1/difficulty_info/buttons/enter_btn:UIButton" } },
			// The challenge categories' cards are the items placed in their scroll list.
			{ "menu_scene_prefab/challenge_mode_selection", Enumerable.Range(0, 6).Select(i => "CM/mode_scroll/mode_group/mode_container_" + i + ":UIListItemContainer").ToArray() },
			{ "menuprefabs/byor/byor_anim_container", new[] { "anim_data/pricing_area/buy_btn:UIButton", "anim_data/pricing_area/equip_btn:UIButton" } },
			// The profile screen's selector items, in eProfileScreens order: the icon names the screen (ProfileScreen.SnapFunctionality).
			{ "menu_scene_prefab/profilescreen", new[] { "CB/profscrselectorlist/achievements:UIListItemContainer", "CB/profscrselectorlist/achievements/radio:UIRadioBtn",
				"CB/profscrselectorlist/achievements/radio/achievementicon:UIButton", "CB/profscrselectorlist/statistics:UIListItemContainer",
				"CB/profscrselectorlist/statistics/radio:UIRadioBtn", "CB/profscrselectorlist/statistics/radio/statisticsicon:UIButton" } },
		};

		// Prefab path -> the event its animation's clip sends the prefab's scripts when the clip ends (three seconds in).
		static readonly Dictionary<string, string> m_ClipEvents = new Dictionary<string, string> { { "menu_scene_prefab/level_up_popup_screen", "AnimationOver" } };

		// Classes (and the objects named after them) the game adds itself where it wants them (and looks up
		// elsewhere only to see if they are there).
		static readonly string[] m_NotHeld = { "AnimateParts", "AITaggingController" };

		// Folders of images that the game loads without naming the kind of asset.
		static readonly string[] m_ImageFolders = { "store_images/", "byor/starterpacks/", "LiveEventHorzImages/" };

		// Arrays of scene objects that a root's component holds, by length (one music source per eMusicType / eIngameMusicType track).
		static readonly Dictionary<string, int> m_Arrays = new Dictionary<string, int> { { "MusicController.AudioSourcePool", 2 },
			{ "IngameMusicController.AudioSourcePool", 7 } };

		// Values of a prefab's fields, by class: the controls' sprites are a unit wide and touch within their own size.
		static readonly Dictionary<string, float> m_Values = new Dictionary<string, float> { { "PackedSprite.width", 1f }, { "PackedSprite.height", 1f },
			{ "ActionButton.TouchRadiusScale", 1f } };

		public static Action<string> Print = System.Console.WriteLine;
		static Assembly m_Game;

		// Called by the engine when a scene loads: creates its root objects and returns its name.
		public static string Load(string name, int index)
		{
			if (name == null)
				name = index >= 0 && index < BuildOrder.Length ? BuildOrder[index] : "Scene" + index;
			string[] roots;
			if (!m_Table.TryGetValue(name, out roots))
				roots = name.EndsWith("_victory") ? m_VictoryRoots : m_ArenaRoots;
			Print("scene: " + name);
			if (EngineHost.SceneRoots.Count == 0)
			{
				foreach (var g in m_Table.Values.SelectMany(r => r).GroupBy(r => r.Split(':')[0]))
					if (g.Count() == 1 && g.Key.EndsWith("Controller"))
						EngineHost.SceneRoots.Add(g.Key);
				foreach (string path in m_Prefabs.Keys)
					EngineHost.SceneRoots.Add(path.Split('/').Last());
				EngineHost.NotHeld.UnionWith(m_NotHeld);
				EngineHost.SceneRoots.UnionWith(m_NotHeld);
			}
			foreach (string root in roots)
			{
				string[] parts = root.Split(':');
				int slash = parts[0].LastIndexOf('/');
				GameObject go = EngineHost.CreateSceneObject(parts[0].Substring(slash + 1));
				if (slash > 0)
					go.transform.parent = EngineHost.FindExisting(parts[0].Substring(0, slash)).transform;
				Add(go, parts[1]);
			}
			return name;
		}

		// Called by the engine when it makes a placeholder prefab: gives it the objects and classes it holds.
		public static void Prefab(string path, GameObject prefab)
		{
			string strEvent;
			if (m_ClipEvents.TryGetValue(path, out strEvent))
			{
				AnimationClip clip = new AnimationClip { name = strEvent };
				clip.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0f, 0f, 3f, 0f));
				clip.AddEvent(new AnimationEvent { functionName = strEvent, time = 3f });
				prefab.AddComponent<Animation>().clip = clip;
			}
			string[] objects;
			if (!m_Prefabs.TryGetValue(path, out objects))
				return;
			foreach (string o in objects)
			{
				string[] parts = o.Split(':');
				GameObject go = prefab;
				foreach (string name in parts[0].Split('/', StringSplitOptions.RemoveEmptyEntries))
				{
					Transform t = go.transform.Find(name);
					if (t == null)
					{
						t = new GameObject(name).transform;
						t.parent = go.transform;
					}
					go = t.gameObject;
				}
				Add(go, parts[1]);
			}
		}

		// Called by the engine for an asset loaded without a kind: an image for the image folders.
		public static Type AssetType(string path)
		{
			return m_ImageFolders.Any(path.StartsWith) ? typeof(Texture2D) : null;
		}

		static void Add(GameObject go, string classes)
		{
			m_Game = m_Game ?? Assembly.Load("Program");
			foreach (string cls in classes.Split(','))
			{
				Type type = m_Game.GetType(cls);
				if (type == null)
					Print("  (" + cls + " is not in the build yet)");
				else
					Fill(go.GetComponent(type) ?? go.AddComponent(type), cls);
			}
		}

		static void Fill(Component c, string cls)
		{
			// The scene's sound manager holds a sound for each name of its list.
			if (cls == "SoundManager")
			{
				Type spec = m_Game.GetType("Sound_Specs");
				string[] names = (string[])c.GetType().GetField("strSounds", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c);
				Array specs = Array.CreateInstance(spec, names.Length);
				for (int i = 0; i < names.Length; i++)
				{
					object s = Activator.CreateInstance(spec);
					spec.GetField("soundclip").SetValue(s, AudioClip.Create(names[i], 1, 1, 44100, false));
					specs.SetValue(s, i);
				}
				c.GetType().GetField("sounds_specs").SetValue(c, specs);
				c.GetType().GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
			}
			foreach (KeyValuePair<string, float> v in m_Values)
				if (v.Key.StartsWith(cls + "."))
					c.GetType().GetField(v.Key.Substring(cls.Length + 1)).SetValue(c, v.Value);
			foreach (KeyValuePair<string, int> a in m_Arrays)
			{
				if (!a.Key.StartsWith(cls + "."))
					continue;
				FieldInfo f = c.GetType().GetField(a.Key.Substring(cls.Length + 1));
				Array items = Array.CreateInstance(f.FieldType.GetElementType(), a.Value);
				for (int i = 0; i < a.Value; i++)
				{
					GameObject child = EngineHost.CreateSceneObject(f.Name + i);
					child.transform.parent = c.transform;
					items.SetValue(child.AddComponent(f.FieldType.GetElementType()), i);
				}
				f.SetValue(c, items);
			}
		}
	}
}
