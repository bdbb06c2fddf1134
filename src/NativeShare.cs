using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Takes the game over screenshot, makes the share image and hands it to the device's share sheet.
/// </summary>
public class NativeShare : MonoBehaviour {
	public static Texture2D screenshotTex2D;

	public GameObject panelInviteFriends;

	[Header("Share Card")]
	public GameObject panelShareCard;
	public RawImage shareCardImage;
	public Text shareCardScore;

	void Start () {
		panelInviteFriends.SetActive (false);
		panelShareCard.SetActive (false);
	}

	/// <summary>
	/// Grabs the screen at the end of this frame. hideLayer is left out of the camera for the
	/// capture (-1 keeps every layer); without isFullScreen only the camera's own area is read;
	/// freePrevious destroys the last screenshot first.
	/// </summary>
	public void takeScreenshotAny (Camera theCamera, int hideLayer, bool isFullScreen, bool freePrevious, Action<Texture2D> onCaptured) {
		if (freePrevious) destroyScreenshotData ();
		StartCoroutine (RoutineScreenshot (theCamera, hideLayer, isFullScreen, onCaptured));
	}

	IEnumerator RoutineScreenshot (Camera theCamera, int hideLayer, bool isFullScreen, Action<Texture2D> onCaptured) {
		int oldMask = theCamera.cullingMask;
		if (hideLayer >= 0) theCamera.cullingMask = oldMask & ~(1 << hideLayer);
		// The screen can be read only once the frame has been drawn.
		yield return new WaitForEndOfFrame ();
		Rect area = isFullScreen ? new Rect (0, 0, Screen.width, Screen.height) : theCamera.pixelRect;
		Texture2D shot = new Texture2D ((int)area.width, (int)area.height);
		shot.ReadPixels (area, 0, 0);
		shot.Apply ();
		theCamera.cullingMask = oldMask;
		onCaptured (shot);
	}

	public void destroyScreenshotData () {
		if (screenshotTex2D) Destroy (screenshotTex2D);
		screenshotTex2D = null;
	}

	/// <summary>
	/// Lays the screenshot and the score on the share card, grabs the card from the screen and
	/// passes that image on.
	/// </summary>
	public void GameOverShareWithCombine (Texture2D screenshot, int score, Action<Texture2D> onCombined) {
		shareCardImage.texture = screenshot;
		shareCardScore.text = score.ToString ();
		panelShareCard.SetActive (true);
		takeScreenshotAny (ManagerUI.instance.getUICamera (), -1, true, false, (Texture2D combined) => {
			panelShareCard.SetActive (false);
			onCombined (combined);
		});
	}

	public void ShareTextAndImageDirect (string text, string url, Texture2D image, int cropTopPercent, int cropBottomPercent) {
		DeviceShareSheet.Share (text, url, DataConstants.cropTexture (image, cropTopPercent, cropBottomPercent));
	}
}
