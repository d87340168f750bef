// The scene builders, one per scene the game loads; each builds the scene's objects as Unity's scene holds them.
using UnityEngine;

namespace RunawayBaby
{
	public static class Scenes
	{
		public static void RegisterAll()
		{
			Engine.RegisterScene("splashScreen", SplashScene.Build);
			Engine.RegisterScene("mainMenu", MainMenuScene.Build);
			Engine.RegisterScene("animation0", IntroScene.Build);
			Engine.RegisterScene("map", MapScene.Build);
			Engine.RegisterScene("play", PlayScene.Build);
			Engine.RegisterScene("animation3", EndingScene.Build);
			Engine.RegisterScene("special", () => { }); // the anti-tamper screen: red art, nothing the scripts read
			LateLevels.Register();
			LevelObstacles.Register();
			TrafficLevels.Register();
			Props.Register();
			PlayJobs.Register();
		}
	}
}
