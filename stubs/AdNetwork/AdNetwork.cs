// Stands in for the two ad network SDKs that adNetworkManager switches between (network 1 and 2): a banner is only state, and no video ad is ready unless a test makes one so.
using System;

public static class AdNetwork {
	// is a banner on screen, and from which network (0 when none)
	public static bool bannerShown { get; private set; }
	public static int bannerNetwork { get; private set; }
	// how many times the game asked for a video to be made ready
	public static int videoRequests { get; private set; }
	// is a video ad playing now
	public static bool videoPlaying { get; private set; }

	static bool videoAvailable;
	static Action<bool> videoFinished;

	public static void ShowBanner(int network, bool show) {
		bannerShown = show;
		bannerNetwork = show ? network : 0;
	}

	public static bool IsVideoAvailable(int network) {
		return videoAvailable;
	}

	public static void RequestVideo(int network) {
		videoRequests++;
	}

	// plays the ready video; onFinished gets true when it was watched to the end
	public static void PlayVideo(int network, Action<bool> onFinished) {
		videoAvailable = false;
		videoPlaying = true;
		videoFinished = onFinished;
	}

	// for tests: a video ad becomes ready (or not)
	public static void SetVideoAvailable(bool available) {
		videoAvailable = available;
	}

	// for tests: the playing video ends, watched to the end or not
	public static void FinishVideo(bool completed) {
		if (!videoPlaying) {
			return;
		}
		videoPlaying = false;
		Action<bool> onFinished = videoFinished;
		videoFinished = null;
		onFinished(completed);
	}

	// for tests: back to the start, no banner and no video
	public static void Reset() {
		bannerShown = false;
		bannerNetwork = 0;
		videoRequests = 0;
		videoPlaying = false;
		videoAvailable = false;
		videoFinished = null;
	}
}
