// Stand-ins for the ad, leaderboard and share services: they print and keep what they were asked.
using UnityEngine;

public class Ads0Manager : MonoBehaviour {
	public static Ads0Manager instance;
	public static bool videoReady = true, videoSkipped;
	public bool bannerShown;
	public int interstitials, videos;

	void Awake() {
		if (instance == null) instance = this;
	}

	public void ShowBanner() { bannerShown = true; Driver.Output?.Invoke("Ads: banner shown"); }
	public void HideBanner() { bannerShown = false; Driver.Output?.Invoke("Ads: banner hidden"); }
	public void ShowInterstitial() { interstitials++; Driver.Output?.Invoke("Ads: interstitial"); }
	public bool isRVideoReady() { return videoReady; }
	public void ShowRewardedVideo() { ShowRewardedVideo(null); }

	public void ShowRewardedVideo(System.Action<bool> onDone) {
		if (videoReady) videos++;
		Driver.Output?.Invoke(videoReady ? "Ads: rewarded video" + (videoSkipped ? " closed before its end" : "") : "Ads: rewarded video not ready");
		if (onDone != null) onDone(videoReady && !videoSkipped);
	}
}

public class GameCenterAndroid {
	public static readonly GameCenterAndroid instance = new GameCenterAndroid();
	public string lastShown;

	public void ShowLeaderboard(string id) { lastShown = id; Driver.Output?.Invoke("Leaderboard (Android): " + id); }
}

public class GameCenterIOS {
	public static readonly GameCenterIOS instance = new GameCenterIOS();
	public bool shown;

	public void ShowLeaderboard() { shown = true; Driver.Output?.Invoke("Leaderboard (iOS)"); }
}

public static class DeviceShareSheet {
	public static string lastText, lastUrl;
	public static Texture2D lastImage;

	public static void Share(string text, string url, Texture2D image) {
		lastText = text;
		lastUrl = url;
		lastImage = image;
		Driver.Output?.Invoke("Share: " + (text ?? "").Trim() + " " + url + (image != null ? " [image " + image.width + "x" + image.height + "]" : ""));
	}
}
