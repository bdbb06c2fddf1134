/*
 * Drives the menus and counters around a board game run by GMSholoGoti. Start wires every button,
 * and each mode button sets GMSholoGoti.currentPlayerMode and then rebuilds the board through
 * ResetEverything. Board state is shared through GMSholoGoti's static fields and its instance, and
 * ads go through Ads0Manager.instance. Other code reports progress by calling ShowRemainPieces,
 * HideShowEatTimeOver and HideShowGameOverDialog.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GMSholoGotiUI : MonoBehaviour {
	public GameObject panelPauseMenu;
	public GameObject panelGameOver;
	public Text gameOverTitle;
	public Text textEatTimeP1;
	public Text textEatTimeP2;
	public Text textRemainP1UP;
	public Text textRemainP2UP;
	public Text textRemainP1Down;
	public Text textRemainP2Down;
	public Button btnOption;

	public Button btnPlayerSingle;
	public Button btnPlayerDual;
	public Button btnPlayerOnline;
	public Button btnPausePlayAgain;
	public Button btnPauseExit;
	public Button btnGOPlayAgain;
	public Button btnGOExit;

	/// <summary>
	/// Handle of the pending ten-minute ad timer, kept so ShowMiddleAds can stop it before starting
	/// a new one.
	/// </summary>
	private IEnumerator ienumerMiddleAds;

	void Start() {
		panelPauseMenu.SetActive (true);
		panelGameOver.SetActive (false);
		textEatTimeP1.gameObject.SetActive (false);
		textEatTimeP2.gameObject.SetActive (false);

		btnOption.onClick.AddListener(delegate{
			panelPauseMenu.SetActive (true);
		});

		btnPlayerSingle.onClick.AddListener(delegate{
			panelPauseMenu.SetActive (false);
			GMSholoGoti.currentPlayerMode = GMSholoGoti.playerMode.Single;
			this.ResetEverything();
			Ads0Manager.instance.ShowBanner();
			// ShowMiddleAds runs after ResetEverything because the reset stops all coroutines on
			// this object, which would cancel a timer started earlier.
			this.ShowMiddleAds();
		});
		btnPlayerDual.onClick.AddListener(delegate{
			panelPauseMenu.SetActive (false);
			GMSholoGoti.currentPlayerMode = GMSholoGoti.playerMode.Dual;
			this.ResetEverything();
			Ads0Manager.instance.HideBanner();
			this.ShowMiddleAds();
		});
		btnPlayerOnline.onClick.AddListener(delegate{
			panelPauseMenu.SetActive (false);
			// The online button sets Single mode and rebuilds the board, but makes no ad calls.
			GMSholoGoti.currentPlayerMode = GMSholoGoti.playerMode.Single;
			this.ResetEverything();
		});
		btnPausePlayAgain.onClick.AddListener(delegate{
			panelPauseMenu.SetActive (false);
		});
		btnPauseExit.onClick.AddListener(delegate{
			Application.Quit();
		});

		btnGOPlayAgain.onClick.AddListener(delegate{
			this.HideShowGameOverDialog(false);
			// The reset also stops the ten-minute ad timer, and this path does not restart it.
			this.ResetEverything();
		});
		btnGOExit.onClick.AddListener(delegate{
			Application.Quit();
		});

		this.ShowRemainPieces(16,16);
	}
	void LateUpdate() {
		// Escape toggles the pause panel, but is ignored while DataPreferance.isLoadingAnything is
		// true.
		if(Input.GetKeyDown(KeyCode.Escape) && !DataPreferance.isLoadingAnything) {
			if (panelPauseMenu.activeInHierarchy) {
				panelPauseMenu.SetActive(false);
			}
			else {
				panelPauseMenu.SetActive(true);
			}
		}
	}
	private void ResetEverything() {
		// Coroutines on both objects are stopped first, so no routine still running can act on the
		// board rebuilt below. Player 1 then moves first.
		StopAllCoroutines ();
		GMSholoGoti.instance.StopAllCoroutines ();

		GMSholoGoti.instance.disableAllParentLines ();
		GMSholoGoti.instance.disableAllParentPieces ();

		GMSholoGoti.instance.GeneratePiecesAndLines ();
		GMSholoGoti.isPlayer2Turn = false;
		GMSholoGoti.isMovePrecessing = false;

		this.ShowRemainPieces(16,16);
	}
	public void ShowRemainPieces(int num_p1, int num_p2) {
		textRemainP1UP.text = num_p1.ToString();
		textRemainP2UP.text = num_p2.ToString();

		// The lower pair of counters is shown only outside Single mode. In Single mode it is
		// hidden and keeps its old text.
		if (GMSholoGoti.currentPlayerMode != GMSholoGoti.playerMode.Single) {
			textRemainP1Down.text = num_p1.ToString ();
			textRemainP2Down.text = num_p2.ToString ();

			textRemainP1Down.gameObject.SetActive (true);
			textRemainP2Down.gameObject.SetActive (true);
		} 
		else {
			textRemainP1Down.gameObject.SetActive (false);
			textRemainP2Down.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Showing sets the title, hides the banner and shows an interstitial. Hiding brings the banner
	/// back only in Single mode, and the title is used only when showing.
	/// </summary>
	public void HideShowGameOverDialog(bool isShow, string tittle = "") {
		if (isShow == true) {
			gameOverTitle.text = tittle;
			panelGameOver.SetActive (true);
			Ads0Manager.instance.HideBanner();
			Ads0Manager.instance.ShowInterstitial();
		}
		else {
			panelGameOver.SetActive (false);

			if (GMSholoGoti.currentPlayerMode == GMSholoGoti.playerMode.Single) {
				Ads0Manager.instance.ShowBanner();
			}
		}

	}
	public void HideShowEatTimeOver(bool isShow, string sTime) {
		// The text is written even when hiding, so the labels already hold sTime the next time
		// they appear.
		textEatTimeP1.text = sTime;
		textEatTimeP2.text = sTime;

		textEatTimeP1.gameObject.SetActive (isShow);
		textEatTimeP2.gameObject.SetActive (isShow);
	}
	public void ShowMiddleAds() {
		if (ienumerMiddleAds != null) StopCoroutine (ienumerMiddleAds);
		ienumerMiddleAds = RoutineMiddleAfter10Min ();
		StartCoroutine (ienumerMiddleAds);
	}
	IEnumerator RoutineMiddleAfter10Min() {
		// 600 seconds is ten minutes, and the interstitial is shown once per timer.
		yield return new WaitForSeconds (600);
		Ads0Manager.instance.ShowInterstitial ();
	}
}
