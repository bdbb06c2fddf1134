using UnityEngine;

/// <summary>
/// A full-screen cover that outlives scene loads and fades the next scene in.
/// </summary>
public class ElmevoFade : MonoBehaviour {
	public static ElmevoFade instance;

	public CanvasGroup fadeCover;
	public float fadeSpeed = 0.8f;

	int fadeDir;

	void Awake () {
		if (!instance) {
			instance = this;
		} else {
			Destroy (gameObject);
			return;
		}
		DontDestroyOnLoad (gameObject);
		fadeCover.alpha = 0;
		fadeCover.gameObject.SetActive (false);
	}

	/// <summary>
	/// Direction 1 starts from a full cover and lifts it; -1 lays it over the screen. Returns the
	/// speed, so 1 / speed is the fade's length in seconds.
	/// </summary>
	public float beginFade (int direction) {
		fadeDir = direction;
		if (direction > 0) fadeCover.alpha = 1;
		fadeCover.gameObject.SetActive (true);
		return fadeSpeed;
	}

	void Update () {
		if (fadeDir == 0) return;
		fadeCover.alpha = Mathf.Clamp01 (fadeCover.alpha - fadeDir * fadeSpeed * Time.deltaTime);
		// A lifted cover is switched off so it no longer sits over the screen.
		if (fadeDir > 0 && fadeCover.alpha <= 0) {
			fadeDir = 0;
			fadeCover.gameObject.SetActive (false);
		} else if (fadeDir < 0 && fadeCover.alpha >= 1) {
			fadeDir = 0;
		}
	}
}
