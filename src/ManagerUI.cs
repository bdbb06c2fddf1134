/*
 * Drives the game's menu layer: it owns the home, pause, game-over, loading, message and exit
 * panels, wires their buttons in Start, and turns play, replay, revive and home requests into
 * game-state changes. A run begins in onGameStart. A death goes from onPlayerDie through a
 * screenshot callback into calculateWhatToShowNext, which picks an ad and then opens the game-over
 * dialog. Replay and home both reload the GamePlay3 scene additively through ReloadGameScene,
 * guarded by sceneReloadProcessing. Panels animate through the playAnimByElmevo and
 * canvasGroupAnimByElmevo coroutines, and Escape closes open overlays in a fixed priority order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ManagerUI : MonoBehaviour
{
	/// <summary>
	/// Set in Awake by the first instance to wake; later instances leave it unchanged.
	/// </summary>
	public static ManagerUI instance;
	public Camera uiCamera;
	/// <summary>
	/// Every direct child of this transform is deactivated on each game-scene reload.
	/// </summary>
	public Transform parentShakey;
	public Text testingText;

	[Header("At HomeMenu")]
	public GameObject bgShade;
	public GameObject bgHomeBottom;
	public GameObject gameNamePanel;
	public Button btnPlay;
	public Button btnHome_Settings;
	public Button btnHome_CharacterSelection;
	public Button btnHome_LeaderBoard;

	[Header("At PauseMenu")]
	public GameObject panelPauseMenu;
	public Button btnPause;
	public Button btnPauseToPlay;
	public Button btnPauseToHome;
	public Button btnPauseMoreGames;

	[Header("At GameOver")]
	public GameObject panelGameOver;
	public GameObject panelTop;
	public GameObject panelBottom;
	public Button btnGOverReplay;
	public Button btnGOverReplayHiden, btnGOverToHome, btnGOverCrtrSelection;

	[Header("Game EnergyBar")]
	public GameObject panelEnergyBar;
	public Image fillEnergyBar;
	public Text EnergyBarMsg;

	[Header("Panel Loading")]
	public GameObject panelLoading;

	[Header("Any Dialog")]
	public GameObject panelAnyMsg;
	public Text textInfoTitle, textInfoMsg;
	public Button btnAnyOK, btnAnyClose;
	
	[Header("Exit Menu")]
	public GameObject panelExitMenu;
	public Button btnQuitGame, btnStay;

	/// <summary>
	/// Sibling components fetched from the same GameObject in Awake; most calls below delegate to
	/// them and assume they are present.
	/// </summary>
	private ManagerUICrtrSelection componantCrtrSelection;
	private ManagerUICrtrLottery componantCrtrLottery;
	private ManagerUIGift componantGift;
	private ManagerUISettings componantSettings;
	private ManagerUIOffers componantDiffOffers;
	private ManagerUIChallenges componantChallenge;
	private NativeShare componantNativeShare;

	/// <summary>
	/// True while a scene reload is in progress; ReloadGameScene exits at once while it is set, and
	/// it is cleared only two seconds after the reload callback has run.
	/// </summary>
	private bool sceneReloadProcessing;

	/// <summary>
	/// Raised by onGameStart after the challenge, gift and sound resets and before the state
	/// becomes Running.
	/// </summary>
	public static event Action afterGameStart;
	public static event Action afterPlayerRestart;

	/// <summary>
	/// Only direct children are deactivated; deeper descendants keep their own active flag but
	/// become inactive in the hierarchy.
	/// </summary>
	public void disableAllParentShakeyObjects() {
		foreach (Transform trans in parentShakey) {
			trans.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Image.fillAmount is clamped to 0..1, so out-of-range values show an empty or full bar.
	/// </summary>
	public void updateEnergyBar(float HowMuch) {
		fillEnergyBar.fillAmount = HowMuch;
	}

	/// <summary>
	/// Waits in scaled time, so the two seconds stretch when timeScale is lowered.
	/// </summary>
	IEnumerator ShowTimeOutMsg() {
		EnergyBarMsg.gameObject.SetActive(true);
		yield return new WaitForSeconds(2.0f);
		EnergyBarMsg.gameObject.SetActive(false);
	}

	public int getCurrentChallengeNum(){
		return componantChallenge.getCurrentChallengeNumber ();
	}

	public int getCurrentChallengeType(){
		return componantChallenge.getCurrentChallengeType ();
	}

	public bool isAvaterMeshType() {
		return componantCrtrSelection.isAvaterMesh;
	}

	public GameObject getCurrentCrtrPFab(int theId){
		return componantCrtrSelection.getCurrentCrtrPFab (theId);
	}

	public Sprite getCurrentCrtrImage(int theId){
		return componantCrtrSelection.getCurrentCrtrImage (theId);
	}

	public void setToTestText(string theText){
		testingText.text = theText;
	}

	public Camera getUICamera(){
		return uiCamera;
	}

	/// <summary>
	/// Runs before any Start, so other objects can reach instance, and the delegate components are
	/// resolved before Start wires buttons that use them.
	/// </summary>
	void Awake () {
		if (!instance) instance = this;

		testingText.gameObject.SetActive (false);

		componantGift = GetComponent<ManagerUIGift> ();
		componantSettings = GetComponent<ManagerUISettings> ();
		componantDiffOffers = GetComponent<ManagerUIOffers> ();
		componantChallenge = GetComponent<ManagerUIChallenges> ();
		componantCrtrSelection = GetComponent<ManagerUICrtrSelection> ();
		componantCrtrLottery = GetComponent<ManagerUICrtrLottery> ();
		componantNativeShare = GetComponent<NativeShare> ();

		// Caps rendering at 30 frames per second; canvasGroupAnimByElmevo fades step once per
		// frame, so their speed follows this rate.
		Application.targetFrameRate = 30;
	}

	// Use this for initialization
	void Start () {
		// Every dialog starts hidden; they are opened later only by the handlers below.
		panelGameOver.SetActive (false);
		panelPauseMenu.SetActive (false);
		panelLoading.SetActive (false);
		panelAnyMsg.SetActive (false);
		panelExitMenu.SetActive (false);

		btnPlay.onClick.AddListener(() => {
			ManagerSound.instance.playSound(ManagerSound.button_click);
			hideOrShowHomeUIControlls(false);
			onGameStart();
		});

		// Setting enablePanelScrolling before opening the panel lets the settings component see it
		// on open.
		btnHome_Settings.onClick.AddListener (() => {
			ManagerSound.instance.playSound (ManagerSound.button_click);
			ManagerUISettings.enablePanelScrolling = true;
			componantSettings.hideOrShowSettingsPanel(true);
		});

		btnHome_CharacterSelection.onClick.AddListener (() => {
			ManagerSound.instance.playSound (ManagerSound.button_click);
			hideOrShowHomeUIControlls(false);
			componantCrtrSelection.hideShowCharacterSelectionPanel(true);
		});

		// On Tizen the leaderboard button is hidden, though its listener is still attached below.
		if (DataConstants.isTizen ()) btnHome_LeaderBoard.gameObject.SetActive (false);

		btnHome_LeaderBoard.onClick.AddListener (() => {
			ManagerSound.instance.playSound (ManagerSound.button_click);
			// Without internet, a message dialog is shown instead and no leaderboard call is made.
			if(!DataConstants.hasInternet()){
				showAnyDialogMsg("Friends Score!","Viewing friends score require internet connection");
				return;
			}
			if(DataConstants.isAndroid()) GameCenterAndroid.instance.ShowLeaderboard("YOUR_LEADERBOARD_ID");
			else if(DataConstants.isIOS()) GameCenterIOS.instance.ShowLeaderboard();
		});

		// Pause uses a tiny non-zero timeScale, so scaled waits such as WaitToExecute and
		// ShowTimeOutMsg barely advance until play resumes.
		btnPause.onClick.AddListener(() => {
			Time.timeScale = 0.0001f;
			DataPreferance.currentGameState = DataPreferance.GameState.Pause;
			ManagerTutorial.instance.HideTutorialForLongPress();
			panelPauseMenu.SetActive (true);
		});

		btnPauseToPlay.onClick.AddListener (()=>{
			Time.timeScale = 1;
			DataPreferance.currentGameState = DataPreferance.GameState.Running;
			panelPauseMenu.SetActive (false);
		});

		// Restores timeScale before reloading, because ReloadGameScene's WaitForSeconds runs on
		// scaled time.
		btnPauseToHome.onClick.AddListener (()=>{
			Time.timeScale = 1;
			backToHomeByReset();
			panelPauseMenu.SetActive (false);
		});

		btnPauseMoreGames.onClick.AddListener (()=>{
			DataConstants.getMoreGames();
		});

		// The visible and hidden replay buttons behave the same: both reload the scene and start a
		// new run.
		btnGOverReplay.onClick.AddListener (()=>{
			playAgainByReset();
		});

		btnGOverReplayHiden.onClick.AddListener (()=>{
			playAgainByReset();
		});

		btnGOverCrtrSelection.onClick.AddListener (() => {
			ManagerSound.instance.playSound(ManagerSound.button_click);
			componantCrtrSelection.hideShowCharacterSelectionPanel(true);
		});

		btnGOverToHome.onClick.AddListener (()=>{
			backToHomeByReset();
		});

		StartCoroutine(startUIfirstTime());
	}

	/// <summary>
	/// WaitForSeconds(0) still yields, so the home controls are shown on a later frame than Start.
	/// </summary>
	IEnumerator startUIfirstTime(){
		yield return new WaitForSeconds (0f);
		hideOrShowHomeUIControlls(true);
	}

	void Update(){
		// Ignored while anything is loading. Each press closes only the first open overlay found
		// in this order, then returns; later checks run only when none of them is open.
		if (Input.GetKeyDown (KeyCode.Escape) && !DataPreferance.isLoadingAnything) {
			if(panelAnyMsg.activeInHierarchy){
				StartCoroutine(playAnimByElmevo(0f,panelAnyMsg,false));
				return;
			}
			if(panelExitMenu.activeInHierarchy){
				btnPlay.gameObject.SetActive (true);
				StartCoroutine(playAnimByElmevo(0f,panelExitMenu,false));
				return;
			}
			if(componantChallenge.panelChallengeSkip.activeInHierarchy){
				componantChallenge.panelChallengeSkip.SetActive(false);
				return;
			}
			if(componantCrtrSelection.panelSocialLike.activeInHierarchy){
				componantCrtrSelection.panelSocialLike.SetActive(false);
				return;
			}
			if(componantCrtrSelection.getPanelCrtrSelection().activeInHierarchy){
				componantCrtrSelection.hideShowCharacterSelectionPanel(false);
				return;
			}
			if(componantCrtrLottery.panelCharecterWin.activeInHierarchy){
				componantCrtrLottery.hideShowCharacterWinPanel(false);
				return;
			}
			if(componantNativeShare.panelInviteFriends.activeInHierarchy){
				componantNativeShare.panelInviteFriends.SetActive(false);
				return;
			}
			// With no overlay open, Escape resumes from pause, replays from game over, closes
			// settings, or asks to quit, in that order.
			if(panelPauseMenu.activeInHierarchy){
				Time.timeScale = 1f;
				DataPreferance.currentGameState = DataPreferance.GameState.Running;
				panelPauseMenu.SetActive(false);
			} else if(panelGameOver.activeInHierarchy){
				playAgainByReset();
			} else if(ManagerUISettings.isInSettingsPanel){ 
				componantSettings.hideOrShowSettingsPanel(false);
			} else if(DataPreferance.currentGameState != DataPreferance.GameState.Running){ 
				showExitMenuDialog();
			}
		} 
	}

	/// <summary>
	/// Shared by the Play button and playAgainByReset; timeScale is reset first, in case the run
	/// starts from a paused state.
	/// </summary>
	public void onGameStart(){
		Time.timeScale = 1;
		
		// During a revive the running score is kept; otherwise it restarts from zero.
		if (!ManagerUIOffers.isReviveByAnything)
			ManagerUIScore.instance.ResetUIScore ();

		componantChallenge.GameStartResettle ();
		componantGift.StartOrStopGiftTimngElp (false);
		ManagerSound.instance.SnapshotGameStart (0.3f);
		afterGameStart ();

		DataPreferance.currentGameState = DataPreferance.GameState.Running;

		// Challenge type 0 shows the long-press tutorial after 1s, type 1 shows none, and any
		// other type shows the attention tutorial after 0.5s.
		int challengeType = getCurrentChallengeType ();
		if (challengeType == 0)
			WaitToExecute (1f, () => {ManagerTutorial.instance.ShowTutorialForLongPress(Vector3.zero,Vector3.one);});

		if (challengeType != 0 && challengeType != 1) {
			WaitToExecute (0.5f, () => {ManagerTutorial.instance.ShowTutorialForAttention(ManagerTutorial.AttentionType.AttenFlat,0.6f,Vector3.zero,Vector3.one * 0.7f);});
		}

		Ads0Manager.instance.ShowBanner ();
		// Player input is enabled last and disabled again in onPlayerDie.
		ManagerUserInput.instance.gameObject.SetActive (true);
	}

	public void backToHomeByReset(){
		Time.timeScale = 1;
		// Home controls fade in 0.5s after the reload callback hides the game-over dialog.
		StartCoroutine (ReloadGameScene (0f, () => {
			ShowOrHideGameOverDialog(false);
			WaitToExecute(0.5f, () => {hideOrShowHomeUIControlls(true);});
		}));
	}

	public void playAgainByReset(){
		Time.timeScale = 1;
		StartCoroutine (ReloadGameScene (0f, () => {
			ShowOrHideGameOverDialog(false);
			onGameStart();
		}));
	}

	/// <summary>
	/// Only closes the dialog without reloading; game state and input are left to the caller.
	/// </summary>
	public void playAgainByRevive(){
		Time.timeScale = 1;
		ShowOrHideGameOverDialog (false);
	}

	public void changeGameMode(int gameModeID) {
		if(sceneReloadProcessing) return;
		sceneReloadProcessing = true;
		// The unload is requested before the preference advances, and the same scene name is then
		// loaded additively; the flag is set and cleared inside this one call.
		SceneManager.UnloadSceneAsync("GamePlay" + gameModeID);
		DataPreferance.setGameModeIDToNext ();
		SceneManager.LoadScene ("GamePlay"+gameModeID, LoadSceneMode.Additive);
		sceneReloadProcessing = false;
	}

	IEnumerator ReloadGameScene(float delay, Action onReloadComplete){
		// A reload requested while another is pending, or within two seconds of one finishing, is
		// dropped and its callback never runs.
		if(sceneReloadProcessing) yield break;
		sceneReloadProcessing = true;
		yield return new WaitForSeconds (delay);
		disableAllParentShakeyObjects ();
		DataPreferance.currentGameState = DataPreferance.GameState.None;
		// The handle is taken before the new copy is loaded, so the unload targets the existing
		// instance rather than the new one.
		Scene oldScene = SceneManager.GetSceneByName("GamePlay3");
		SceneManager.LoadScene ("GamePlay3", LoadSceneMode.Additive);
		SceneManager.UnloadSceneAsync (oldScene);
		// An additive LoadScene completes on the next frame, so the wait is needed before the new
		// scene can be made active.
		yield return null;
		SceneManager.SetActiveScene (SceneManager.GetSceneByName ("GamePlay3"));
		componantNativeShare.destroyScreenshotData ();
		// Screenshot data is destroyed and unused assets and memory are released before the
		// callback starts the next run or returns home.
		Resources.UnloadUnusedAssets();
		GC.Collect();
		onReloadComplete();
		// The guard stays up two more seconds, blocking repeated replay or home presses during
		// transitions.
		WaitToExecute (2f, () => {sceneReloadProcessing = false;});
	}

	/// <summary>
	/// Input is disabled and the state becomes GameOver first; the play count is raised here, which
	/// showOfferAndChallengeSelectively later reads.
	/// </summary>
	public void onPlayerDie(){
		ManagerUserInput.instance.gameObject.SetActive (false);
		DataPreferance.currentGameState = DataPreferance.GameState.GameOver;
		DataPreferance.playerGravityEnabled = false;
		ManagerTutorial.instance.HideTutorialForLongPress ();
		DataPreferance.addToNumOfTimesGamePlayed (1);

		componantChallenge.GameOverResettle ();

		StartCoroutine(ShowTimeOutMsg());

		ManagerUIScore.instance.SaveEveryScoreToTheirDNA ();
		ManagerUIScore.instance.RefreshAllUIScore ();
		ManagerUIScore.instance.saveBestScoreToPref ();
		ManagerSound.instance.SnapshotGameOver (2.5f);

		// The game-over dialog opens only from this callback, after the screenshot of the main
		// camera has been stored in the static field.
		componantNativeShare.takeScreenshotAny (Camera.main, -1, true, false, (Texture2D theTexture) => {
			NativeShare.screenshotTex2D = theTexture;
			StartCoroutine(calculateWhatToShowNext(0f));
		});
	}

	IEnumerator calculateWhatToShowNext(float theDelay){
		yield return new WaitForSeconds (theDelay);
		Ads0Manager.instance.HideBanner();
		// An agreed rewarded video takes priority and its flag is consumed; otherwise an
		// interstitial plays unless the rate-us condition holds.
		if (ManagerUIOffers.isUserAgreeRVideo) {
			ManagerUIOffers.isUserAgreeRVideo = false;
			Ads0Manager.instance.ShowRewardedVideo();
		}
		else if(!componantDiffOffers.isRateUsConditionMeet()) Ads0Manager.instance.ShowInterstitial();
		ShowOrHideGameOverDialog (true);
	}

	/// <summary>
	/// Used for both directions; the same flag drives the shade, the panels, the score widgets and
	/// the offers.
	/// </summary>
	public void ShowOrHideGameOverDialog(bool isShow_or_hide){
		StartCoroutine (canvasGroupAnimByElmevo (0f, bgShade, isShow_or_hide));
		StartCoroutine (playAnimByElmevo (0f, panelGameOver, isShow_or_hide));
		StartCoroutine (playAnimByElmevo (0f, panelBottom, isShow_or_hide));
		StartCoroutine (playAnimByElmevo (0f, panelTop, isShow_or_hide));

		// In-game score widgets get the opposite visibility to the dialog.
		ManagerUIScore.instance.HideOrShowUIScoreStuff (0f, !isShow_or_hide);

		// When the dialog shows, the pause button and in-game multi-score hide; when it hides,
		// either the multi-score or the pause button returns, depending on the challenge.
		if (isShow_or_hide) {
			StartCoroutine (playAnimByElmevo (0f, btnPause.gameObject, false));
			ManagerUIScore.instance.HideOrShowMultiScoreAtGame(0f,false);
			if(componantChallenge.shouldShowMultiScore())
				ManagerUIScore.instance.HideOrShowMultiScoreAtGOver(0f,true);
		} else {
			ManagerUIScore.instance.HideOrShowMultiScoreAtGOver(0f,false);
			if(componantChallenge.shouldShowMultiScore())
				ManagerUIScore.instance.HideOrShowMultiScoreAtGame(0f,true);
			else StartCoroutine (playAnimByElmevo (0f, btnPause.gameObject, true));
		}

		showOfferAndChallengeSelectively (isShow_or_hide);
	}

	void showOfferAndChallengeSelectively(bool isShow_or_hide){
		int num = DataPreferance.getNumOfTimesGamePlayed ();
		// For example, with 4 games played the offer shows (challenge at 40, offer at -250); with
		// 3 and no rate-us condition the challenge sits at -60 and the offer is skipped on show.
		bool shouldShowOffer = (num % 2 == 0) || componantDiffOffers.isRateUsConditionMeet ();
		
		float y_pos = 40;
		float y_offClosed = -60;
		float off_ydelta = -250;

		float pos_c = shouldShowOffer ? y_pos : y_offClosed;
		float pos_off = shouldShowOffer ? off_ydelta : y_offClosed;
		
		componantChallenge.ShowOrHideChallengeMain (isShow_or_hide, true, false, pos_c);
		
		// On hide the offer call always runs so any open offer closes, even on odd counts.
		if(shouldShowOffer || !isShow_or_hide) componantDiffOffers.differentOfferByCondition (isShow_or_hide,pos_off);
	}

	/// <summary>
	/// The three buttons below start 0.1s later than the others, giving a staggered entrance and
	/// exit.
	/// </summary>
	public void hideOrShowHomeUIControlls(bool isShow){
		StartCoroutine(canvasGroupAnimByElmevo(0f,bgShade,isShow));
		StartCoroutine(canvasGroupAnimByElmevo(0f,bgHomeBottom,isShow));
		StartCoroutine (playAnimByElmevo (0f, btnPlay.gameObject, isShow));
		StartCoroutine (playAnimByElmevo (0f, gameNamePanel, isShow));
		StartCoroutine (playAnimByElmevo (0f, componantGift.btnHome_gift.gameObject, isShow));
		StartCoroutine (playAnimByElmevo (0.1f, btnHome_Settings.gameObject, isShow));
		StartCoroutine(playAnimByElmevo(0.1f,btnHome_CharacterSelection.gameObject,isShow));
		if(!DataConstants.isTizen()){
			StartCoroutine(playAnimByElmevo(0.1f,btnHome_LeaderBoard.gameObject,isShow));
		}

		ManagerUIScore.instance.HideOrShowUIScoreStuff (0f, !isShow);

		// Showing home hides the banner, the pause button and the in-game multi-score; leaving
		// home brings back either the multi-score or the pause button.
		if (isShow) {
			Ads0Manager.instance.HideBanner();
			ManagerUIScore.instance.HideOrShowMultiScoreAtGame(0f,!isShow);
			StartCoroutine (playAnimByElmevo (0f, btnPause.gameObject, !isShow));
			ManagerTutorial.instance.HideTutorialForLongPress();
		} else {
			if(componantChallenge.shouldShowMultiScore())
				ManagerUIScore.instance.HideOrShowMultiScoreAtGame(0f,true);
			else StartCoroutine (playAnimByElmevo (0f, btnPause.gameObject, true));
		}

		// The gift timer runs only while the home controls are shown.
		componantGift.StartOrStopGiftTimngElp (isShow);
	}

	/// <summary>
	/// Drives an Animator's AnimState integer (1 for show, 2 for hide). With no Animator, show just
	/// activates the object and hide leaves it unchanged.
	/// </summary>
	public IEnumerator playAnimByElmevo(float theDelay, GameObject theObject, bool isShow) {
		if(theDelay > 0) yield return new WaitForSeconds (theDelay);
		// Activated before the trigger, since an inactive object's Animator does not play.
		if(isShow) theObject.SetActive (true);

		Animator theAnim = theObject.GetComponent<Animator> ();
		if (theAnim) {
			if(isShow){
				theAnim.SetInteger ("AnimState", 1);
			} else if (theObject.activeInHierarchy) { 
				theAnim.SetInteger ("AnimState", 2);
			}

			// One frame is skipped so the state info reflects the new AnimState before its length
			// is read for the wait.
			yield return null;
			yield return new WaitForSeconds (theAnim.GetCurrentAnimatorStateInfo (0).length);
			if(!isShow) theObject.SetActive (false);
		}
	}

	/// <summary>
	/// Fades a CanvasGroup by 0.2 per frame: show rises until alpha is at least 0.6, and hide falls
	/// until it is at or below 0 and then deactivates the object. Without a CanvasGroup, hide does
	/// nothing.
	/// </summary>
	IEnumerator canvasGroupAnimByElmevo(float theDelay, GameObject theObject, bool isShow){
		yield return new WaitForSeconds (theDelay);
		if(isShow) theObject.SetActive (true);
		CanvasGroup canvasGroup = theObject.GetComponent<CanvasGroup> ();
		if(canvasGroup){
			if(isShow){
				while (canvasGroup.alpha < 0.6f) {
					canvasGroup.alpha += 0.2f;
					yield return null;
				}
			} else { 
				while (canvasGroup.alpha > 0) {
					canvasGroup.alpha -= 0.2f;
					yield return null;
				}
				theObject.SetActive(isShow);
			}
		}
	}

	/// <summary>
	/// Schedules the action after a delay in scaled time, so it is postponed while the game is
	/// paused.
	/// </summary>
	public void WaitToExecute(float delay, Action afterTheTime){
		StartCoroutine(RoutineWaitToExecute(delay, () => afterTheTime()));
	}
	
	IEnumerator RoutineWaitToExecute(float delay, Action whenDone) {
		yield return new WaitForSeconds(delay);
		whenDone.Invoke();
	}

	/// <summary>
	/// Reuses one panel for all messages; each call replaces the text and both button handlers.
	/// </summary>
	public void showAnyDialogMsg(string msg_title, string msg_info, Action<string> callback = null){
		StartCoroutine (playAnimByElmevo(0f, panelAnyMsg, true));
		textInfoTitle.text = msg_title;
		textInfoMsg.text = msg_info;
		// RemoveAllListeners drops the previous call's runtime handlers, so an earlier callback is
		// not fired by a later dialog.
		btnAnyClose.onClick.RemoveAllListeners ();
		btnAnyClose.onClick.AddListener (() => {
			ManagerSound.instance.playSound(ManagerSound.button_click);
			StartCoroutine(playAnimByElmevo(0f, panelAnyMsg, false));
		});
		btnAnyOK.onClick.RemoveAllListeners ();
		btnAnyOK.onClick.AddListener (() => {
			ManagerSound.instance.playSound(ManagerSound.button_click);
			StartCoroutine(playAnimByElmevo(0f, panelAnyMsg, false));
			// The callback gets "clicked_yes" only on OK; Close dismisses the panel without
			// calling it.
			if(callback != null) callback ("clicked_yes");
		});
	}

	public void showLoadingDialog(bool isShow, string status_text){
		panelLoading.SetActive (isShow);
		// The status child is looked up by name on each call, and its text is set even when
		// hiding.
		panelLoading.transform.Find ("Text_status_f").GetComponent<Text> ().text = status_text;
	}

	/// <summary>
	/// Reached from Escape only when no overlay is open and the state is not Running;
	/// Application.Quit has no effect in the editor.
	/// </summary>
	void showExitMenuDialog(){
		// Play is hidden while the exit dialog is up and restored by Stay or by Escape.
		btnPlay.gameObject.SetActive (false);
		StartCoroutine(playAnimByElmevo (0f, panelExitMenu, true));
		btnStay.onClick.RemoveAllListeners ();
		btnStay.onClick.AddListener (() => {
			ManagerSound.instance.playSound (ManagerSound.button_click);
			btnPlay.gameObject.SetActive (true);
			StartCoroutine(playAnimByElmevo (0f, panelExitMenu, false));
		});
		btnQuitGame.onClick.RemoveAllListeners ();
		btnQuitGame.onClick.AddListener (() => {
			ManagerSound.instance.playSound (ManagerSound.button_click);
			Application.Quit();
		});
	}

}
