// The splashScreen scene: the studio splash whose animation, when done, calls splashScreen to load the main menu.
using UnityEngine;

namespace RunawayBaby
{
	public static class SplashScene
	{
		public static void Build()
		{
			Prefabs.Cameras();
			GameObject splash = Host.Obj("splashScreen", null, new Vector3(0f, 0f, Prefabs.UIDepth));
			splash.AddComponent<MeshRenderer>();
			Props.SplashKept(splash.AddComponent<splashScreen>());
			Animation a = Host.Anim(splash, 2f, "splash");
			a.playAutomatically = true;
			Host.Event(a, "splash", "StartLoadingMainScreen");
		}
	}
}
