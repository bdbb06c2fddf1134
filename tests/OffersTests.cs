/*
 * Drives the game-over offer panel through each offer it can show, checking what its single button
 * does for each. Every test goes through Offer, which opens GameUI, starts a round, applies the
 * test's PlayerPrefs and platform setup, then ends the round through Die. Die seeds Unity's Random
 * first, so the offer chosen is fixed by the seed and setup. Replay ends a game-over screen so
 * that a later Die can bring the panel back. PlayerPrefs written before Die, such as the hourly
 * gift time and the played count, decide which offer is due.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OffersTests : World {
	/// <summary>
	/// Stores the gift time as DateTime.ToBinary text shifted by the given seconds from now; a
	/// negative value puts it in the past.
	/// </summary>
	static void Hourly(double seconds) { PlayerPrefs.SetString("hourly_gift_time", DateTime.Now.AddSeconds(seconds).ToBinary().ToString()); }

	// GameUI and a round; then the game's data as setup leaves it (an odd count of games unless it
	// says otherwise, so the offer is due), and the round ends as on a miss, with the Random.Range(0, 2)
	// picks that seed gives. The offer's title comes back.
	static string Offer(int seed, Action setup = null) {
		Open("GameUI");
		Driver.Seconds(0.5f);
		Tap("btnPlay");
		Driver.Seconds(1.5f);
		PlayerPrefs.SetInt("game_played_num", 1);
		setup?.Invoke();
		return Die(seed);
	}

	static string Die(int seed) {
		// Seeding here, just before the round ends, makes the offer pick repeatable for the same
		// seed and setup.
		UnityEngine.Random.InitState(seed);
		ManagerUI.instance.onPlayerDie();
		Driver.Seconds(1);
		Assert.True(On("panelDiffOffer"));
		return Label("offerTitle");
	}

	/// <summary>
	/// Leaves the game-over screen and confirms it closed, so the next Die starts from a fresh
	/// round end.
	/// </summary>
	static void Replay() {
		Tap("btnGOverReplay");
		Driver.Seconds(1);
		Assert.False(On("panelGameOver"));
	}

	[Fact]
	public void RateUsOpensThePlatformsStoreAndIsNotOfferedAgain() {
		// Due, it brings the offer on an odd count too, and no interstitial.
		Assert.Equal("PLEASE RATE US", Offer(1, () => {
			PlayerPrefs.SetInt("challenge_current", 10);
			PlayerPrefs.SetInt("game_played_num", 2);
			Application.platform = RuntimePlatform.Android;
		}));
		Assert.Equal(0, Ads0Manager.instance.interstitials);
		// Platform Android in the setup is what makes the Android store link the expected URL.
		Tap("btnMultiOffer");
		Assert.Equal(DataConstants.app_android_url, Application.lastOpenedURL);
		Replay();
		// Die(1) with the same seed now yields SHARE IMAGE, so rate us is no longer among the
		// offers.
		Assert.False(On("panelDiffOffer"));
		Assert.Equal("SHARE IMAGE", Die(1));
	}

	[Fact]
	public void ShareImageShowsTheCroppedShotAndBestAndHandsTheCombinedImageToTheShareSheet() {
		Assert.Equal("SHARE IMAGE", Offer(0, () => {
			PlayerPrefs.SetInt("challenge_current", 10);
			PlayerPrefs.SetInt("game_best_score_1", 7);
			Application.platform = RuntimePlatform.IPhonePlayer;
		}));
		Assert.True(On("btnMultiOffer/inlay_screenshoot"));
		Texture inlay = Get<RawImage>("inlay_screenshoot/RawImage_f").texture;
		// The inlay is 1080 wide and 1920 - 576 - 192 = 1152 tall, the same 1080x1152 the shared
		// image has later.
		Assert.Equal((1080, 1920 - 576 - 192), (inlay.width, inlay.height));
		Assert.Equal("7", Label("inlay_screenshoot/highest_score_f"));
		Tap("btnMultiOffer");
		Assert.Equal("processing...", Label("panelLoading/Text_status_f"));
		// Right after the tap only the loading text is up, and nothing has reached the share sheet
		// yet.
		Assert.Null(DeviceShareSheet.lastImage);
		Driver.Seconds(1);
		Assert.False(On("panelLoading"));
		Assert.Equal("Check out the game\n", DeviceShareSheet.lastText);
		// Platform IPhonePlayer in the setup selects the iOS link.
		Assert.Equal(DataConstants.app_ios_url, DeviceShareSheet.lastUrl);
		Assert.Equal((1080, 1152), (DeviceShareSheet.lastImage.width, DeviceShareSheet.lastImage.height));
		Assert.Equal("7", ManagerUI.instance.GetComponent<NativeShare>().shareCardScore.text);
	}

	[Fact]
	public void WinAPrizeSpendsTheCoinsAndUnlocksALockedCharacter() {
		Assert.Equal("WIN A PRIZE", Offer(1, () => PlayerPrefs.SetInt("game_available_coin", 300)));
		// Taken before the tap so the check below can tell which character the prize unlocked.
		int[] locked = Enumerable.Range(0, 8).Where(i => !DataPreferance.getIsCrtrUnlocked(i)).ToArray();
		Tap("btnMultiOffer");
		Assert.True(On("panelCharecterWin"));
		Assert.Equal(100, DataPreferance.getAvailableTotalCoin());
		Assert.Equal("100", Label("textTotalCoin"));
		// Exactly one of the characters that were locked before is unlocked now; the 300 coins
		// dropped to 100.
		Assert.Single(locked, DataPreferance.getIsCrtrUnlocked);
		Driver.Seconds(0.5f);
		Assert.False(On("panelDiffOffer"));
	}

	// Taps raise the chest by 5 from 10 to its total, then spawn the coins, then collect them.
	static void AssertChestGives(int total) {
		Assert.True(On("panelGiftHourly"));
		Assert.Equal("10", Label("textHourlyGift"));
		int coins = DataPreferance.getAvailableTotalCoin();
		// For total 25 this is (25 - 10) / 5 + 2 = 5 taps: three raises, one to spawn the coins,
		// one to collect them; for 40 it is 8.
		for (int i = 0; i < (total - 10) / 5 + 2; i++) {
			Tap("btnGiftGetHourly");
			Driver.Seconds(0.3f);
		}
		Assert.Equal(total.ToString(), Label("textHourlyGift"));
		Driver.Seconds(3);
		Assert.Equal(coins + total, DataPreferance.getAvailableTotalCoin());
	}

	[Fact]
	public void FreeCoinOpensTheHourlyChestFor25() {
		// A gift time 5 seconds in the past makes the hourly chest available.
		Assert.Equal("FREE COIN", Offer(1, () => Hourly(-5)));
		Tap("btnMultiOffer");
		AssertChestGives(25);
	}

	[Fact]
	public void VideoCoinPlaysTheVideoThenTheChestFor40OrSaysNoVideoIsReady() {
		Assert.Equal("VIDEO COIN", Offer(1));
		Ads0Manager.videoReady = false;
		Tap("btnMultiOffer");
		Assert.Equal("Please check your internet connection!", Label("textInfoMsg"));
		Assert.False(On("panelGiftHourly"));
		Tap("btnAnyClose");
		Replay();
		Ads0Manager.videoReady = Ads0Manager.videoSkipped = true;
		// The played count goes back to 1 so the offer is due again on the next Die.
		PlayerPrefs.SetInt("game_played_num", 1);
		Assert.Equal("VIDEO COIN", Die(1));
		Tap("btnMultiOffer");
		// A skipped video still counts as played but gives no chest.
		Assert.Equal(1, Ads0Manager.instance.videos);
		Assert.False(On("panelGiftHourly"));
		Replay();
		Ads0Manager.videoSkipped = false;
		PlayerPrefs.SetInt("game_played_num", 1);
		Assert.Equal("VIDEO COIN", Die(1));
		Tap("btnMultiOffer");
		Assert.Equal(2, Ads0Manager.instance.videos);
		AssertChestGives(40);
	}

	[Fact]
	public void InviteFriendsOpensTheInvitePanelAndEscapeClosesIt() {
		Assert.Equal("INVITE FRIENDS", Offer(2, () => Application.platform = RuntimePlatform.Android));
		Assert.False(On("panelInviteFriends"));
		Tap("btnMultiOffer");
		Assert.True(On("panelInviteFriends"));
		Driver.Key(KeyCode.Escape);
		Driver.Seconds(0.1f);
		Assert.False(On("panelInviteFriends"));
		Assert.True(On("panelGameOver"));
	}

	[Fact]
	public void MoreGamesOpensTheStudiosPageOrSaysThereIsNoInternet() {
		Assert.Equal("MORE GAMES", Offer(2, () => {
			Application.platform = RuntimePlatform.Android;
			Ads0Manager.videoReady = false;
		}));
		Tap("btnMultiOffer");
		// With the network reachable the tap opens the page; with it unreachable the same tap
		// shows the info dialog.
		Assert.Equal("https://example.com/store/studio", Application.lastOpenedURL);
		Application.internetReachability = NetworkReachability.NotReachable;
		Tap("btnMultiOffer");
		Assert.Equal("MORE GAMES!", Label("textInfoTitle"));
		Assert.Equal("Please check your internet connection!", Label("textInfoMsg"));
	}

	// Home counted down to the first chest, a minute away; game over counts again, to the time now saved.
	[Fact]
	public void NextGiftCountsDownToTheHourlyGift() {
		Assert.Equal("NEXT GIFT IN", Offer(0, () => Hourly(3 * 60 + 30.5)));
		// The gift time is 210.5 seconds ahead, so the label reads 00:03:30 or 00:03:29 depending
		// on how much time has passed.
		Assert.Matches("^00:03:(30|29)$", Label("btnMultiOffer/text_next_gift/nextGiftTimeGOver"));
		Assert.False(Get<Image>("btnMultiOffer").enabled);
	}

	[Fact]
	public void TheOfferTakesItsColoursFromDataConstantsAndAReplayHidesIt() {
		Offer(0);
		Color panel = Get<Image>("panelDiffOffer").color;
		// Finds which background colour, with alpha dd added, the panel uses, so the text colours
		// at the same index can be checked.
		int i = Array.FindIndex(DataConstants.GOverBGColors, hex => DataConstants.convertToColor(hex + "dd") == panel);
		Assert.InRange(i, 0, DataConstants.GOverBGColors.Length - 1);
		Assert.Equal(DataConstants.convertToColor(DataConstants.GOverTextColors[i]), Get<Text>("offerTitle").color);
		Assert.Equal(DataConstants.convertToColor(DataConstants.GOverTextColors[i] + "aa"), Get<Image>("btnMultiOffer").color);
		Replay();
		Assert.False(On("panelDiffOffer"));
	}
}
