using UnityEngine;

/// <summary>
/// Shared colour tables, waits, store addresses and small helpers for both games.
/// </summary>
public static class DataConstants {
	// Type A tables are picked at random among the first five entries.
	public static string[] bgTopColors_A = { "#2B3A67", "#5B2A86", "#1B4D3E", "#7A1F3D", "#0F4C75" };
	public static string[] bgBottomColors_A = { "#496A81", "#9A48D0", "#3E8E7E", "#C2185B", "#3282B8" };
	public static string[] foregroundColors_A = { "#F2F2F2", "#F7E8FF", "#E8FFF4", "#FFE8EE", "#E8F4FF" };
	public static string[] GlowFog_1Colors_A = { "#8FA6CB", "#C77DFF", "#7FD1AE", "#FF8FAB", "#8ED1FC" };

	// Type B tables share one length: levelWaysColorId indexes all four, and
	// SpawnObjectL3.shooterMaterials must have the same count.
	public static string[] bgTopColors_B = { "#264653", "#2A9D8F", "#E9C46A", "#F4A261", "#E76F51" };
	public static string[] bgBottomColors_B = { "#1B3039", "#1E7066", "#B8963F", "#C77B3A", "#B0503A" };
	public static string[] foregroundColors_B = { "#EAF4F4", "#E6FFFA", "#FFF8E1", "#FFF0E0", "#FFE9E3" };
	public static string[] GlowFog_1Colors_B = { "#6C9AA8", "#6FD3C6", "#FFE29A", "#FFC38A", "#FF9E85" };

	// One length for both; callers add "dd" or "aa" as alpha.
	public static string[] GOverBGColors = { "#1E88E5", "#43A047", "#8E24AA", "#F4511E", "#00897B", "#3949AB" };
	public static string[] GOverTextColors = { "#FFFFFF", "#FFF59D", "#FFFFFF", "#FFF3E0", "#E0F2F1", "#FFEB3B" };

	public static int levelWaysColorId;

	public static WaitForSeconds delayP02s = new WaitForSeconds (0.02f);
	public static WaitForSeconds delayP03s = new WaitForSeconds (0.03f);
	public static WaitForSeconds delayP1s = new WaitForSeconds (0.1f);
	public static WaitForSeconds delayP2s = new WaitForSeconds (0.2f);
	public static WaitForSeconds delay3s = new WaitForSeconds (3f);
	public static WaitForSecondsRealtime delayR1s = new WaitForSecondsRealtime (1f);

	public static string PlayerTag = "Player";

	public static string app_android_url = "https://example.com/store/android/jump-game";
	public static string app_ios_url = "https://example.com/store/ios/jump-game";
	public static string app_tizen_url = "https://example.com/store/tizen/jump-game";
	static string studio_store_url = "https://example.com/store/studio";

	/// <summary>
	/// Reads "#RRGGBB" or "#RRGGBBAA"; without alpha the colour is opaque.
	/// </summary>
	public static Color convertToColor (string hex) {
		hex = hex.TrimStart ('#');
		float r = System.Convert.ToInt32 (hex.Substring (0, 2), 16) / 255f;
		float g = System.Convert.ToInt32 (hex.Substring (2, 2), 16) / 255f;
		float b = System.Convert.ToInt32 (hex.Substring (4, 2), 16) / 255f;
		float a = hex.Length >= 8 ? System.Convert.ToInt32 (hex.Substring (6, 2), 16) / 255f : 1f;
		return new Color (r, g, b, a);
	}

	public static bool isAndroid () {
		return Application.platform == RuntimePlatform.Android;
	}

	public static bool isIOS () {
		return Application.platform == RuntimePlatform.IPhonePlayer;
	}

	public static bool isTizen () {
		return Application.platform == RuntimePlatform.TizenPlayer;
	}

	public static bool hasInternet () {
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	public static void getMoreGames () {
		Application.OpenURL (studio_store_url);
	}

	/// <summary>
	/// Asking for an installed app needs Android's package manager, which this build cannot reach,
	/// so every app counts as absent and callers open the web page instead.
	/// </summary>
	public static bool checkPackageAppIsPresent (string packageName) {
		return false;
	}

	public static void ChangeLayersRecursively (Transform trans, string layerName) {
		trans.gameObject.layer = LayerMask.NameToLayer (layerName);
		foreach (Transform child in trans) {
			ChangeLayersRecursively (child, layerName);
		}
	}

	/// <summary>
	/// Returns a new texture without the given top and bottom percentages of rows. Rows count from
	/// the bottom, so the kept block starts above the bottom cut.
	/// </summary>
	public static Texture2D cropTexture (Texture2D source, int topPercent, int bottomPercent) {
		int bottomRows = source.height * bottomPercent / 100;
		int keptRows = source.height - bottomRows - source.height * topPercent / 100;
		Texture2D cropped = new Texture2D (source.width, keptRows);
		cropped.SetPixels (source.GetPixels (0, bottomRows, source.width, keptRows));
		cropped.Apply ();
		return cropped;
	}
}
