// Stands in for the two ad network SDKs that adNetworkManager switches between (network 1 and 2): a banner is only state;
// a video is ready once the game has asked for one, and plays as a blank video, at once watched to the end.
using System;

public static class AdNetwork {
	// is a banner on screen, and from which network (0 when none)
	public static bool bannerShown { get; private set; }
	public static int bannerNetwork { get; private set; }
	// how many times the game asked for a video to be made ready, and how many videos it played
	public static int videoRequests { get; private set; }
	public static int videosPlayed { get; private set; }

	static bool videoAvailable;
	static bool fills = true;
	static bool watchedToEnd = true;

	public static void ShowBanner(int network, bool show) {
		bannerShown = show;
		bannerNetwork = show ? network : 0;
	}

	public static bool IsVideoAvailable(int network) {
		return videoAvailable;
	}

	// the network fills the request: a video is ready from now on
	public static void RequestVideo(int network) {
		videoRequests++;
		videoAvailable = fills;
	}

	// plays the ready video; onFinished gets true when it was watched to the end
	public static void PlayVideo(int network, Action<bool> onFinished) {
		videoAvailable = false;
		videosPlayed++;
		onFinished(watchedToEnd);
	}

	// for tests: the network has videos to give (or none), and the player watches them to the end (or not)
	public static void SetVideos(bool available, bool watched = true) {
		fills = available;
		videoAvailable = videoAvailable && available;
		watchedToEnd = watched;
	}

	// for tests: back to the start, no banner and no video asked for yet
	public static void Reset() {
		bannerShown = false;
		bannerNetwork = 0;
		videoRequests = 0;
		videosPlayed = 0;
		videoAvailable = false;
		fills = true;
		watchedToEnd = true;
	}
}
