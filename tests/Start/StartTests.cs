using Xunit;

namespace Tests
{
	public class StartTests
	{
		// The start chain as the game runs it: the splash scene asks for permissions and loads the intro,
		// the intro plays its movie and goes through Loading to the logo scene, whose first-launch legal
		// popup waits for the player's accept before the menu scene loads.
		[Fact]
		public void TheSplashLeadsThroughTheLegalPopupToTheMenuScene()
		{
			TestGame.Boot();
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("Video_Logo"), 300), string.Join("\n", TestGame.Output));
			Assert.Equal(new[] { "scene: Splash", "scene: Intro", "scene: Loading", "scene: Video_Logo" }, TestGame.Output.ToArray());
			TestGame.RunUntil(() => false, 30);
			Assert.False(TestGame.SceneLoaded("Menu3Dscene"));

			Host.GameHost.Execute("tap legal_info_popup/main_section/accept_button");
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("Menu3Dscene"), 300), string.Join("\n", TestGame.Output));
		}
	}
}
