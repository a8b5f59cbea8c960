using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class BootTests
	{
		const string Title = "MainUIController/title_screen";
		const string MusicSlider = "MainUIController/options_screen/CM/sound_scroll/music_slider";

		static string[] LoggedExceptions()
		{
			string log = Path.Combine(Environment.GetEnvironmentVariable("GAME_DATA_DIR"), "log.txt");
			using (var r = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				return r.ReadToEnd().Split('\n').Where(l => l.Contains("Exception:")).ToArray();
		}

		static bool Shows(string path)
		{
			GameObject go = EngineHost.FindExisting(path);
			return go != null && go.activeInHierarchy;
		}

		// A new process: no screen remembered from a scene left before.
		static void Launch()
		{
			Globals.LastScreenInfo.CurrentScreen = null;
			TestGame.Output.Clear();
			GameHost.Print = TestGame.Output.Add;
			GameHost.Start();
		}

		static void FirstLaunchToMenu()
		{
			TestGame.NewDataFolder();
			Launch();
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("Video_Logo"), 300));
			TestGame.RunUntil(() => false, 30);
			GameHost.Execute("tap legal_info_popup/main_section/accept_button");
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("Menu3Dscene"), 300), string.Join("\n", TestGame.Output));
			TestGame.RunUntil(() => false, 30);
		}

		// A first launch (tutorial not begun, so the BYOR tutorial decides) lands on the title screen with
		// its menu buttons, and the menu scene's boot (Awake, Start, InitializeData, HideALLScreen,
		// InitScreen and every screen's Start) logs no exception.
		[Fact]
		public void FirstLaunchBootsToTheTitleScreenWithoutExceptions()
		{
			FirstLaunchToMenu();
			Assert.True(Shows(Title + "/CM/settings_button"));
			Assert.True(Shows(Title + "/CM/career_button"));
			Assert.False(Shows("MainUIController/CalendarScreen"));
			Assert.Empty(LoggedExceptions());
		}

		// The options screen opens from the title screen; a music volume set on its slider goes to the
		// prefs, and a second launch on the same data folder skips the legal popup (accepted before),
		// boots cleanly to the title screen and takes the volume back from the prefs.
		[Fact]
		public void OptionsAreKeptAndASecondLaunchKeepsTheSavedState()
		{
			FirstLaunchToMenu();
			Assert.True(GameHost.Execute("tap " + Title + "/CM/settings_button"));
			TestGame.RunUntil(() => false, 5);
			Assert.True(Shows(MusicSlider));
			Assert.True(GameHost.Execute("type " + MusicSlider + " 0.2"));
			Assert.Equal(0.2f, CustomPlayerPref.GetFloat("music_volume"), 3);

			Globals.gMusicVol = 0.5f;
			EngineHost.Reset();
			Launch();
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("Menu3Dscene"), 300), string.Join("\n", TestGame.Output));
			TestGame.RunUntil(() => false, 30);
			Assert.True(Shows(Title + "/CM/settings_button"));
			Assert.Equal(0.2f, Globals.gMusicVol, 3);
			Assert.Empty(LoggedExceptions());
		}
	}
}
