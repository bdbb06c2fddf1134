/*
 * Drives a slide-in settings panel: it wires the panel's buttons at start, sets the sound and
 * music toggle icons from stored preferences, and slides the panel between x 0 and 1280 in
 * response to clicks or a horizontal drag. Showing and hiding both go through
 * hideOrShowSettingsPanel, which starts the SetPanelToPosition coroutine. The panel and its
 * ScrollRect are switched off only after the slide back to 0 finishes. The two static flags share
 * the panel state with other code, and a show request works only while enablePanelScrolling is
 * already true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ManagerUISettings : MonoBehaviour {

	/// <summary>
	/// Gate for showing the panel: a show request with this false falls into the hide branch. Every
	/// hide sets it back to false, so it must be set true again before the next show.
	/// </summary>
	public static bool enablePanelScrolling = false;
	public static bool isInSettingsPanel = false;

	//For settings scrolling
	[Header("For Settings Scrolling")]
	public RectTransform panelScrollRect;
	/// <summary>
	/// Negated horizontal mouse axis, sampled only when a drag starts; EndDrag compares it against
	/// ±0.25.
	/// </summary>
	private float userDraggingSpeed = 0f;

	//For settings menu
	[Header("Settings Menu")]
	public GameObject panelSettingsMenu;
	public Button btnFacebook;
	public Button btnTwitter;
	public Button btnBgMusic;
	public Button btnSFX;
	public Button btnMoreGames;
	public Button btnSettingsExit;
	public Button btnHiddenDebug;
	/// <summary>
	/// Click count for the hidden debug button; whether it is odd or even decides which checker
	/// objects are active.
	/// </summary>
	int viewSwitcher = 0;
    private static UnityEngine.Events.UnityAction vv;

    // Use this for initialization
    void Start () {
		panelScrollRect.GetComponent<ScrollRect> ().enabled = false;
		panelSettingsMenu.SetActive (false);

		//For settings sfx button state
		if (!DataPreferance.isSFXEnable ()) {
			// The inner image is shown when the setting is off and hidden when it is on, so the
			// icon matches the stored preference.
			btnSFX.transform.Find ("img_inner").GetComponent<Image> ().enabled = true;
		} else {
			btnSFX.transform.Find ("img_inner").GetComponent<Image> ().enabled = false;
		}

		//For settings bg music button state
		if (!DataPreferance.isBGMusicEnable()) {
			btnBgMusic.transform.Find ("img_inner").GetComponent<Image> ().enabled = true;
		} else {
			btnBgMusic.transform.Find ("img_inner").GetComponent<Image> ().enabled = false;
		}

		//Add button clicks for settings panel
		btnFacebook.onClick.RemoveAllListeners();
		btnFacebook.onClick.AddListener(() => 
			{
				ManagerSound.instance.playSound(ManagerSound.button_click);
                goToFacebookLike();
            }
		);

		btnTwitter.onClick.RemoveAllListeners();
		btnTwitter.onClick.AddListener(() => 
			{
				ManagerSound.instance.playSound(ManagerSound.button_click);
				goToTwitterFollow();
			}
		);

		btnBgMusic.onClick.RemoveAllListeners();
		btnBgMusic.onClick.AddListener(() => 
			{
				ManagerSound.instance.playSound(ManagerSound.button_click);
				// The stored value is read and flipped, and the icon, the saved preference and the
				// playing music all move to the opposite state together.
				if(DataPreferance.isBGMusicEnable()){
					btnBgMusic.transform.Find ("img_inner").GetComponent<Image> ().enabled = true;
					DataPreferance.isBGMusicEnable(false);
					ManagerSound.instance.playStopBgMusic(false);
				}else{
					btnBgMusic.transform.Find ("img_inner").GetComponent<Image> ().enabled = false;
					DataPreferance.isBGMusicEnable(true);
					ManagerSound.instance.playStopBgMusic(true);
				}
			}
		);

		btnSFX.onClick.RemoveAllListeners();
		btnSFX.onClick.AddListener(() => 
			{
				ManagerSound.instance.playSound(ManagerSound.button_click);
				if(DataPreferance.isSFXEnable()){
					btnSFX.transform.Find ("img_inner").GetComponent<Image> ().enabled = true;
					// The shared runtime flag in ManagerSound is updated together with the saved
					// preference.
					ManagerSound.isGameSFXEnable = false;
					DataPreferance.isSFXEnable(false);
				}else{
					btnSFX.transform.Find ("img_inner").GetComponent<Image> ().enabled = false;
					ManagerSound.isGameSFXEnable = true;
					DataPreferance.isSFXEnable(true);
				}
			}
		);

		btnMoreGames.onClick.RemoveAllListeners();
		btnMoreGames.onClick.AddListener(() => 
            {
                ManagerSound.instance.playSound(ManagerSound.button_click);
                DataConstants.getMoreGames();
            });

		btnSettingsExit.onClick.RemoveAllListeners();
		btnSettingsExit.onClick.AddListener(() => 
			{
				ManagerSound.instance.playSound(ManagerSound.button_click);
				hideOrShowSettingsPanel(false);
			}
		);

		//This function is used to toggle the debug checkers
		btnHiddenDebug.onClick.AddListener(() => 
			{
				// Odd counts turn the FPS and performance checkers on and the ads checker off, and
				// even counts reverse that. For example, the first click gives 1 and shows them,
				// and the second gives 2 and hides them.
				viewSwitcher++;
				Scene tempScene = SceneManager.GetSceneByName("GameUI");
				List<GameObject> gamesObjects = new List<GameObject>();
				// Only root objects of the scene named GameUI are searched, so a checker nested
				// under another object is not matched.
				tempScene.GetRootGameObjects(gamesObjects);
				for(int i = 0;i < gamesObjects.Count;i++){
					if (gamesObjects[i].name == "FPSChecker" || gamesObjects[i].name == "PerfChecker") {
						if (viewSwitcher % 2 == 1) {
							gamesObjects [i].SetActive(true);
						} else {
							gamesObjects [i].SetActive(false);
						}
					}
					if (gamesObjects[i].name == "AdsChecker") {
						if (viewSwitcher % 2 == 1) {
							gamesObjects [i].SetActive(false);
						} else {
							gamesObjects [i].SetActive(true);
						}
					}
				}
			}
		);

	}
	
	//Button actions for settings panel
	public void goToFacebookLike(){
		string myURIAppId = "fb://page/000000000000000";
		string myURIPackage = "https://facebook.com/examplestudio/";
		// If either app package is found, the app-scheme URI is opened; otherwise the web address
		// is opened. goToTwitterFollow uses the same pattern with one package.
		if (DataConstants.checkPackageAppIsPresent ("com.facebook.katana") ||
		    DataConstants.checkPackageAppIsPresent ("com.facebook.lite")) {
			Application.OpenURL (myURIAppId);
		} else {
			Application.OpenURL (myURIPackage);
		}
	}

	public void goToTwitterFollow(){
		string myURIAppId = "twitter://user?user_id=000000000000000000";
		string myURIPackage = "https://twitter.com/examplestudio";
		if (DataConstants.checkPackageAppIsPresent ("com.twitter.android")) {
			Application.OpenURL (myURIAppId);
		} else {
			Application.OpenURL (myURIPackage);
		}
	}

	//For settings action while user is dragging with mouse or finger
	public void StartDrag(){
		userDraggingSpeed = -Input.GetAxis ("Mouse X");
	}

	public void EndDrag(){

		// A Mouse X of -0.4 at drag start gives 0.4 and hides the panel, while 0.4 gives -0.4 and
		// shows it. Any value within ±0.25 leaves the panel where it is.
		if (userDraggingSpeed > 0.25f) {
			hideOrShowSettingsPanel (false);
		} else if (userDraggingSpeed < -0.25f) {
			hideOrShowSettingsPanel (true);
		}
	}

	public void hideOrShowSettingsPanel(bool isShow){
		// The panel and its ScrollRect are enabled before the slide to 1280 so they are visible
		// while moving.
		if (isShow && enablePanelScrolling) {
			isInSettingsPanel = true;
			enablePanelScrolling = true;
			panelScrollRect.GetComponent<ScrollRect>().enabled = true;
			panelSettingsMenu.SetActive (true);
			StartCoroutine (SetPanelToPosition (1280, 0.3f, false));
		} else {
			isInSettingsPanel = false;
			enablePanelScrolling = false;
			// Deactivation is left to the coroutine so the panel stays visible while it slides
			// back to 0.
			StartCoroutine (SetPanelToPosition (0, 0.3f, true));
		}
	}


	IEnumerator SetPanelToPosition(int position, float time,bool disableSettingsPanel) {
		float elapsedTime = 0;

		while (elapsedTime < time) {
			// Each step lerps from the current position, not the starting one, with t =
			// elapsed/time, so the motion eases out. At t 0.5, for example, the panel covers half
			// of whatever gap remains.
			float newX = Mathf.Lerp (panelScrollRect.anchoredPosition.x, position, (elapsedTime / time));
			Vector2 newPosition = new Vector2 (newX, panelScrollRect.anchoredPosition.y);
			panelScrollRect.anchoredPosition = newPosition;
			elapsedTime += Time.deltaTime;
			yield return new WaitForSeconds (0.01f);
		}
		// The loop exits before t reaches 1, so this snap puts the panel exactly on the target.
		panelScrollRect.anchoredPosition = new Vector2 (position, panelScrollRect.anchoredPosition.y);

		if (disableSettingsPanel) {
			panelScrollRect.GetComponent<ScrollRect> ().enabled = false;
			panelSettingsMenu.SetActive(false);
		}
	}
}
