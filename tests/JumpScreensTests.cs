/*
 * Tests the screens around play in the GameUI scene. These are the splash load, escape handling
 * and dialogs, settings and the character selection shop. The daily and hourly gifts, the
 * leaderboard on each platform, sounds, and saved data across a restart are covered too. Restart
 * resets the driver on the same persistent data path and registers the scenes again, so the next
 * Home sees only what was saved. Gift timers are moved by writing DateTime binary strings straight
 * into PlayerPrefs.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class JumpScreensTests : World {
	static void Home(string scene = "GameUI") {
		Open(scene);
		Driver.Seconds(0.5f);
	}

	// The program closes and starts again on the same saved data.
	static void Restart() {
		// An error logged before the restart fails the test at this point.
		Assert.Equal(0, Driver.ErrorCount);
		Driver.Reset(Application.persistentDataPath);
		Scenes.Register();
	}

	static void Escape() {
		Driver.Key(KeyCode.Escape);
		// The 0.1 s wait lets the escape handling run before the next check.
		Driver.Seconds(0.1f);
	}

	/// <summary>
	/// Reads a component from the ManagerUI instance's object, where the settings and crtr
	/// selection managers are fetched.
	/// </summary>
	static T Of<T>() => ManagerUI.instance.GetComponent<T>();
	/// <summary>
	/// Finds a root object of the loaded GameUI scene by its exact name. First throws if nothing
	/// matches.
	/// </summary>
	static GameObject Root(string name) => SceneManager.GetSceneByName("GameUI").GetRootGameObjects().First(g => g.name == name);
	static void SetTime(string key, DateTime at) { PlayerPrefs.SetString(key, at.ToBinary().ToString()); }
	/// <summary>
	/// Times are saved as the string form of DateTime.ToBinary and read back with FromBinary, which
	/// keeps the value's Kind.
	/// </summary>
	static DateTime GetTime(string key) => DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(key)));

	// GamePlay3 with one GameUI, the home controls and the first two platforms risen and numbered.
	static void AssertHome() {
		Assert.Equal(2, SceneManager.sceneCount);
		Assert.True(SceneManager.GetSceneByName("GamePlay3").isLoaded && SceneManager.GetSceneByName("GameUI").isLoaded);
		// Exactly two scenes and a single ManagerUI root catch a second load of GameUI.
		Assert.Single(Driver.Roots(), g => g.name == "ManagerUI");
		foreach (string n in new[] { "btnPlay", "gameNamePanel", "btnHome_gift", "btnHome_Settings", "btnHome_CharacterSelection", "bgShade" }) Assert.True(On(n), n);
		Assert.False(On("btnPause"));
		Transform[] stamps = ManagerUI.instance.parentShakey.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();
		Assert.Equal(new[] { "0", "1" }, stamps.Select(t => t.Find("textNum").GetComponent<TextMesh>().text));
		// Only the active children of parentShakey count. There must be two, labelled 0 and 1,
		// resting at y 0.
		Assert.All(stamps, t => Assert.Equal(0, t.position.y, 3));
	}

	static void CollectHourly() {
		SetTime("hourly_gift_time", DateTime.Now.AddSeconds(-1));
		Tap("btnHome_gift");
		for (int i = 0; i < 6; i++) {
			Tap("btnGiftGetHourly");
			Driver.Seconds(0.2f);
		}
		// Backdates the hourly timer and opens the gift. Four taps raise the amount from 10 to 30,
		// the fifth shows the coins, and the sixth collects them. The 3 s wait lets the payout
		// finish.
		Driver.Seconds(3);
	}

	[Fact]
	public void SplashCountsLoadsTheGameWithItsUIOnceFadesAndShowsHome() {
		Open("Splash");
		Text label = Get<Text>("splashText");
		string last = null;
		// Steps at most 200 frames while Splash stays loaded and keeps the label text from the
		// last frame before it unloads.
		for (int i = 0; i < 200 && SceneManager.GetSceneByName("Splash").isLoaded; i++) {
			last = label.text;
			Driver.Step();
		}
		Assert.Equal("100%", last);
		Assert.InRange(Time.time, 3.3f, 3.6f);
		// The counter ends at 100%, and Splash unloads between 3.3 and 3.6 s, with the fade cover
		// still partway through.
		Assert.InRange(Get<CanvasGroup>("fadeCover").alpha, 0.01f, 0.99f);
		Driver.Seconds(1.5f);
		// The fade cover is gone within another 1.5 s.
		Assert.False(On("fadeCover"));
		AssertHome();

		Restart();
		Home("GameUI");
		Driver.Seconds(1);
		// After a restart, opening GameUI directly must still bring back the same home state, with
		// GamePlay3 loaded alongside it.
		AssertHome();
	}

	[Fact]
	public void EscapeOpensTheExitDialogAndClosesTheTopMostDialogFirst() {
		Home();
		Escape();
		Assert.True(On("panelExitMenu"));
		// Escape from home opens the exit panel and hides play, and btnStay closes it again.
		Assert.False(On("btnPlay"));
		Tap("btnStay");
		Assert.False(On("panelExitMenu"));
		Assert.True(On("btnPlay"));
		Escape();
		ManagerUI.instance.showAnyDialogMsg("Title", "Message");
		Escape();
		Assert.False(On("panelAnyMsg"));
		// With the exit panel open, a message dialog on top of it is closed first by escape, and
		// the exit panel stays.
		Assert.True(On("panelExitMenu"));
		Escape();
		Assert.False(On("panelExitMenu"));
		Assert.True(On("btnPlay"));
		Escape();
		Tap("btnQuitGame");
		// Tapping quit is recorded on the driver as QuitRequested.
		Assert.True(Driver.QuitRequested);
	}

	[Fact]
	public void MessageOkRunsTheCallbackCloseDoesNotAndLoadingShowsItsStatus() {
		Home();
		string answer = null;
		ManagerUI.instance.showAnyDialogMsg("Title", "Message", a => answer = a);
		// One step lets the dialog fill in its title and message labels.
		Driver.Step();
		Assert.Equal("Title", Label("textInfoTitle"));
		Assert.Equal("Message", Label("textInfoMsg"));
		Tap("btnAnyClose");
		// Closing never calls the callback.
		Assert.Null(answer);
		Assert.False(On("panelAnyMsg"));
		ManagerUI.instance.showAnyDialogMsg("Title", "Message", a => answer = a);
		Driver.Step();
		Tap("btnAnyOK");
		// OK passes clicked_yes to the callback and closes the dialog.
		Assert.Equal("clicked_yes", answer);
		Assert.False(On("panelAnyMsg"));
		ManagerUI.instance.showLoadingDialog(true, "processing...");
		Assert.Equal("processing...", Label("panelLoading/Text_status_f"));
		ManagerUI.instance.showLoadingDialog(false, "DONE!");
		// The loading dialog shows its status text, and passing false closes it.
		Assert.False(On("panelLoading"));
	}

	[Fact]
	public void SettingsSlideOpenAndClosedAndToggleSoundLinksAndCheckers() {
		Home();
		ManagerUISettings settings = Of<ManagerUISettings>();
		Tap("btnHome_Settings");
		Driver.Seconds(0.4f);
		// Opening slides the scroll rect to x 1280 within 0.4 s. Closing slides it back to 0 and
		// hides the panel.
		Assert.Equal(1280, settings.panelScrollRect.anchoredPosition.x);
		Tap("btnSettingsExit");
		Driver.Seconds(0.4f);
		Assert.False(On("panelSettingsMenu"));
		Assert.Equal(0, settings.panelScrollRect.anchoredPosition.x);
		Tap("btnHome_Settings");
		Driver.Seconds(0.4f);
		Driver.Drag(-40);
		Driver.Step();
		settings.StartDrag();
		settings.EndDrag();
		Driver.Seconds(0.4f);
		// A small leftward drag, followed by StartDrag and EndDrag, closes the panel just as the
		// exit button does.
		Assert.False(On("panelSettingsMenu"));

		Tap("btnHome_Settings");
		Image music = Get<Image>("btnBgMusic/img_inner"), sfx = Get<Image>("btnSFX/img_inner");
		AudioSource bg = Get<AudioSource>("bgMusic");
		// While music is on, its inner image stays hidden.
		Assert.False(music.enabled);
		Tap("btnBgMusic");
		Assert.True(music.enabled && !bg.isPlaying && !DataPreferance.isBGMusicEnable());
		Tap("btnBgMusic");
		Assert.True(!music.enabled && bg.isPlaying && DataPreferance.isBGMusicEnable());
		Tap("btnSFX");
		Assert.True(sfx.enabled && !ManagerSound.isGameSFXEnable && !DataPreferance.isSFXEnable());
		Tap("btnSFX");
		// Each tap flips the inner image, the playing or enabled state and the saved flag
		// together. SFX also flips ManagerSound.isGameSFXEnable.
		Assert.True(!sfx.enabled && ManagerSound.isGameSFXEnable && DataPreferance.isSFXEnable());

		Tap("btnFacebook");
		Assert.Equal("https://facebook.com/examplestudio/", Application.lastOpenedURL);
		Tap("btnTwitter");
		Assert.Equal("https://twitter.com/examplestudio", Application.lastOpenedURL);
		Tap("btnMoreGames");
		// Each link button opens its URL, which is read back through Application.lastOpenedURL.
		Assert.Equal("https://example.com/store/studio", Application.lastOpenedURL);
		Tap("btnHiddenDebug");
		Assert.True(Root("FPSChecker").activeSelf && Root("PerfChecker").activeSelf && !Root("AdsChecker").activeSelf);
		Tap("btnHiddenDebug");
		// The hidden debug button turns the FPS and Perf checkers on and AdsChecker off, and a
		// second tap reverses this.
		Assert.True(!Root("FPSChecker").activeSelf && !Root("PerfChecker").activeSelf && Root("AdsChecker").activeSelf);
	}

	[Fact]
	public void CharacterShopShowsLocksSelectsBuysAndUnlocksByLikeOrFollow() {
		Home();
		Tap("btnHome_CharacterSelection");
		Assert.False(On("btnPlay"));
		Assert.True(On("BtnPerCharacter_0/imgSelectedMark"));
		Assert.False(On("BtnPerCharacter_0/imgLock"));
		Assert.True(On("BtnPerCharacter_3/imgLock"));
		Assert.Equal("100", Label("BtnPerCharacter_3/crtrPrice"));
		// At the start, crtr 0 is selected and unlocked, crtr 3 is locked at a price of 100, and
		// crtr 1 needs a like.
		Assert.True(On("BtnPerCharacter_1/imgSocialLike"));

		Tap("BtnPerCharacter_3");
		Assert.True(On("BtnPerCharacter_3/imgSelectedMark"));
		Assert.False(On("BtnPerCharacter_0/imgSelectedMark"));
		Assert.Equal("4", Label("text_crtrWeight"));
		Assert.Equal("160", Label("text_crtrRotationSpeed"));
		// Selecting crtr 3 moves the mark to it and shows its stats and sprite.
		Assert.Equal("crtr_3", Get<Image>("crtrAvaterImage").sprite.name);
		Assert.Equal("BUY", Label("text_MultiTask"));
		Tap("btnPlayMultiTask");
		Assert.Equal("Low Coin", Label("textInfoTitle"));
		// Without coins the button reads BUY, and tapping it opens a Low Coin dialog without
		// unlocking anything.
		Assert.False(DataPreferance.getIsCrtrUnlocked(3));
		Tap("btnAnyClose");
		DataPreferance.addToAvailableCoin(150);
		Tap("btnPlayMultiTask");
		Assert.True(DataPreferance.getIsCrtrUnlocked(3));
		Assert.Equal(50, DataPreferance.getAvailableTotalCoin());
		Assert.Equal("50", Label("textTotalCoin"));
		// With 150 coins the buy goes through. 100 is taken, leaving 50 on the label, and the
		// button now reads PLAY.
		Assert.Equal("PLAY", Label("text_MultiTask"));
		Assert.False(On("BtnPerCharacter_3/imgLock"));

		Tap("BtnPerCharacter_1");
		Assert.Equal("Like JetBox to Unlock", Label("textSocialMsg"));
		Tap("btnSocialLIkeGo");
		Assert.False(On("panelSocialLike"));
		// The social go button closes its panel, unlocks crtr 1 and opens the matching page.
		Assert.True(DataPreferance.getIsCrtrUnlocked(1));
		Assert.Equal("https://facebook.com/examplestudio/", Application.lastOpenedURL);
		Assert.False(On("BtnPerCharacter_1/imgSocialLike"));
		Tap("BtnPerCharacter_2");
		Assert.Equal("Follow JetBox to Unlock", Label("textSocialMsg"));
		Tap("btnSocialLIkeGo");
		Assert.True(DataPreferance.getIsCrtrUnlocked(2));
		// Crtr 2 unlocks the same way through the follow message.
		Assert.Equal("https://twitter.com/examplestudio", Application.lastOpenedURL);
	}

	[Fact]
	public void DailyGiftWaitsForTheSecondLaunchPaysTheDayAndComesBackOnResume() {
		Home();
		// The gift list stays hidden on the first launch.
		Assert.False(On("panelGiftList"));
		Restart();
		PlayerPrefs.SetInt("daily_gift_collected", 2);
		Home();
		Assert.True(On("BtnGift_0/imgCollectedTick") && On("BtnGift_1/imgCollectedTick"));
		// With two days already collected, only gifts 0 and 1 show a tick.
		Assert.False(On("BtnGift_2/imgCollectedTick") || On("BtnGift_3/imgCollectedTick"));
		Tap("btnCollectGift");
		Driver.Seconds(0.1f);
		Assert.False(On("panelGiftList"));
		Assert.Equal("30", Label("textDailyGift"));
		// Collecting opens the day-3 gift worth 30, shown by coin objects up to GiftCoin_19.
		Assert.True(On("GiftCoin_19"));
		Tap("btnGiftGetDaily");
		Driver.Seconds(3);
		Assert.False(On("panelGiftDaily") || On("GiftCoin_0"));
		Assert.Equal(30, DataPreferance.getAvailableTotalCoin());
		Assert.Equal("30", Label("textTotalCoin"));
		Assert.Equal(3, PlayerPrefs.GetInt("daily_gift_collected"));
		// The payout adds 30 coins and raises the count to 3, and the next daily time is set to
		// midnight tomorrow.
		Assert.Equal(DateTime.Today.AddDays(1), GetTime("daily_gift_time"));

		SetTime("daily_gift_time", DateTime.Now.AddMinutes(-1));
		Driver.ApplicationPause(false);
		Driver.Step();
		Assert.True(On("BtnGift_2/imgCollectedTick"));
		// Backdating the time and resuming the application brings the list back with a tick on
		// gift 2.
		Assert.False(On("BtnGift_3/imgCollectedTick"));
	}

	[Fact]
	public void HourlyGiftCountsDownThenGrowsByTapsAndPays() {
		Home();
		Assert.StartsWith("00:00:5", Label("nextGiftTimeHome"));
		// At first the countdown shows under a minute and the badge background is hidden.
		Assert.False(On("btnHome_gift/img_bg"));
		Tap("btnHome_gift");
		// Tapping the gift before it is ready only shows a not-ready message.
		Assert.Equal("Not Ready, please try after a while", Label("textInfoMsg"));
		Tap("btnAnyClose");

		// The countdown reads the saved time once a second and ends a second after it has passed.
		SetTime("hourly_gift_time", DateTime.Now.AddSeconds(-1));
		Driver.Seconds(2.1f);
		Assert.Equal("Ready", Label("nextGiftTimeHome"));
		// Once the time has passed, the label reads Ready and the badge background is shown.
		Assert.True(On("btnHome_gift/img_bg"));
		Tap("btnHome_gift");
		Assert.True(On("hourlyChestBox"));
		Assert.Equal("10", Label("textHourlyGift"));
		foreach (string amount in new[] { "15", "20", "25", "30" }) {
			Tap("btnGiftGetHourly");
			Driver.Seconds(0.2f);
			Assert.Equal(amount, Label("textHourlyGift"));
		}
		Tap("btnGiftGetHourly");
		Assert.True(On("GiftCoin_19"));
		// The fifth tap hides the chest and shows the coins.
		Assert.False(On("hourlyChestBox"));
		Tap("btnGiftGetHourly");
		Driver.Seconds(3);
		Assert.False(On("panelGiftHourly") || On("GiftCoin_0"));
		Assert.Equal(30, DataPreferance.getAvailableTotalCoin());
		Assert.InRange((GetTime("hourly_gift_time") - DateTime.Now).TotalMinutes, 5.9, 6);
		// The sixth tap pays 30 and sets the next hourly gift about 6 minutes ahead, so the label
		// starts 00:05:5.
		Assert.StartsWith("00:05:5", Label("nextGiftTimeHome"));
	}

	[Fact]
	public void LeaderboardNeedsInternetAsksThePhonesBoardAndIsHiddenOnTizen() {
		Application.internetReachability = NetworkReachability.NotReachable;
		Home();
		Tap("btnHome_LeaderBoard");
		// When offline, the leaderboard button opens only the Friends Score! dialog.
		Assert.Equal("Friends Score!", Label("textInfoTitle"));
		Restart();
		Application.platform = RuntimePlatform.Android;
		GameCenterAndroid.instance.lastShown = null;
		Home();
		Tap("btnHome_LeaderBoard");
		// On Android the board id goes to GameCenterAndroid. lastShown is cleared first so that an
		// earlier value cannot pass the check.
		Assert.Equal("YOUR_LEADERBOARD_ID", GameCenterAndroid.instance.lastShown);
		Restart();
		Application.platform = RuntimePlatform.IPhonePlayer;
		GameCenterIOS.instance.shown = false;
		Home();
		Tap("btnHome_LeaderBoard");
		// On iPhone the iOS board is shown.
		Assert.True(GameCenterIOS.instance.shown);
		Restart();
		Application.platform = RuntimePlatform.TizenPlayer;
		Home();
		Assert.True(On("btnHome_Settings"));
		// On Tizen the leaderboard button is hidden while settings stays.
		Assert.False(On("btnHome_LeaderBoard"));
	}

	[Fact]
	public void ButtonsClickAndMusicPlaysWhenEnabled() {
		Home();
		AudioSource click = Get<AudioSource>("button_click");
		Assert.True(Get<AudioSource>("bgMusic").isPlaying);
		Assert.False(click.isPlaying);
		Tap("btnHome_Settings");
		// Any button tap plays the click sound.
		Assert.True(click.isPlaying);
		Restart();
		DataPreferance.isBGMusicEnable(false);
		Home();
		// With music turned off before launch, the background music stays silent.
		Assert.False(Get<AudioSource>("bgMusic").isPlaying);
	}

	[Fact]
	public void CoinsUnlocksFlagsAndGiftTimesSurviveARestart() {
		Home();
		DataPreferance.addToAvailableCoin(250);
		Tap("btnHome_Settings");
		Tap("btnBgMusic");
		Tap("btnSFX");
		Tap("btnSettingsExit");
		Driver.Seconds(0.4f);
		CollectHourly();
		Tap("btnHome_CharacterSelection");
		Tap("BtnPerCharacter_4");
		Tap("btnPlayMultiTask");
		Tap("BtnPerCharacter_2");
		// Before the restart: 250 coins are added, music and SFX are turned off, the hourly 30 is
		// collected, crtr 4 is bought and crtr 2 is unlocked.
		Tap("btnSocialLIkeGo");

		Restart();
		Home();
		// 250 plus the hourly 30, minus crtr 4's price, leaves 80, so crtr 4 costs 200.
		Assert.Equal("80", Label("textTotalCoin"));
		Assert.True(Of<ManagerUISettings>().btnBgMusic.transform.Find("img_inner").GetComponent<Image>().enabled);
		Assert.False(Get<AudioSource>("bgMusic").isPlaying);
		Assert.False(ManagerSound.isGameSFXEnable);
		Assert.StartsWith("00:05:5", Label("nextGiftTimeHome"));
		// This counts as a second launch, so the gift list shows.
		Assert.True(On("panelGiftList"));
		Tap("btnHome_CharacterSelection");
		Assert.False(On("BtnPerCharacter_4/imgLock"));
		Assert.False(On("BtnPerCharacter_2/imgSocialLike"));
	}
}
