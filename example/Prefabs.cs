// The game's prefabs that more than one scene holds, built as Unity's prefab holds them.
using UnityEngine;

namespace RunawayBaby
{
	public static class Prefabs
	{
		/// <summary>The _gameManager prefab: gameManager with its random pool, ad network manager and the anti-tamper screen.</summary>
		public static gameManager GameManager(bool isProVersion = false)
		{
			GameObject root = Host.Obj("_gameManager");
			root.AddComponent<randomNumPool>();
			adNetworkManager ads = root.AddComponent<adNetworkManager>();
			bannerIdleChecker banner = root.AddComponent<bannerIdleChecker>();
			banner.adNetworkManagerScript = ads;
			ads.bannerIdleCheckerScript = banner;
			gameManager gm = root.AddComponent<gameManager>();
			gm.isProVersion = isProVersion;
			gm.adNetworkManagerScript = ads;
			gm.levelCompleteTime = new int[19];
			gm.levelLongestTime = new int[19];
			gm.levelAttempts = new int[19];

			GameObject specialScreen = Host.Obj("special", root.transform);
			specialScreen.AddComponent<special>().gameManagerScript = gm;
			specialScreen.SetActive(false);
			gm.special = specialScreen;
			return gm;
		}
	}
}
