using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void TheSplashSceneLeadsThroughTheIntroAndLoadingToTheLogoScene()
		{
			TestGame.Boot();
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("Video_Logo"), 600), string.Join("\n", TestGame.Output));
			Assert.Equal(new[] { "scene: Splash", "scene: Intro", "scene: Loading", "scene: Video_Logo" },
				TestGame.Output.FindAll(l => l.StartsWith("scene: ")).GetRange(0, 4));
		}
	}
}
