/*
 * Plays rounds of the jump game end to end, starting from the Splash scene. Holding a press sinks
 * the launcher, and releasing it jumps the player. Landing on the next platform scores, moves the
 * camera and recycles platforms. A miss ends the round in a game-over screen that leads to replay,
 * the shop or home. The helpers wait out the splash, tap play and turn the platform gap into a
 * hold length so that jumps land. Pause, the dotted drag guide and the per-round colour changes
 * are covered too.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JumpRoundTests : World {
	static ManagerPlayerJump Play() {
		Open("Splash");
		// Six seconds is enough for the splash count, the fade and the home screen to finish
		// before play is tapped.
		Driver.Seconds(6);
		Assert.True(Driver.Click("btnPlay"));
		Driver.Seconds(1.5f);
		return Player();
	}

	/// <summary>
	/// The player is looked up afresh after each replay, because the tests expect the previous
	/// player object to be destroyed.
	/// </summary>
	static ManagerPlayerJump Player() => Get<ManagerPlayerJump>("Player");

	static void Jump(int heldFrames) {
		Driver.Press();
		Driver.Step(heldFrames);
		Driver.Release();
		// The 2 s wait lets the jump either land or fall before the caller checks the result.
		Driver.Seconds(2);
	}

	// Held just long enough, at 8 units a second, to come down on the next platform's middle.
	static int FramesToNext(ManagerPlayerJump player) =>
		Mathf.RoundToInt((player.spawner.getStumpsQueueOf(1).position.x - player.transform.position.x) * 30 / 8);
	/// <summary>
	/// For example, a gap of 4 units gives a hold of round(4 * 30 / 8) = 15 frames.
	/// </summary>
	static void JumpToNext(ManagerPlayerJump player) { Jump(FramesToNext(player)); }

	// A full hold always goes past the next platform.
	static void Miss() {
		Jump(40);
		// The extra second gives the round time to end before the caller checks the game-over
		// state.
		Driver.Seconds(1);
	}

	static bool Near(string hex, Color got) {
		Color want = DataConstants.convertToColor(hex);
		// Sums the absolute red, green and blue differences and ignores alpha, so a total under
		// 0.01 counts as the same colour.
		return Mathf.Abs(want.r - got.r) + Mathf.Abs(want.g - got.g) + Mathf.Abs(want.b - got.b) < 0.01f;
	}

	static void AssertColor(string hex, Renderer r, string property) {
		// If the check fails, the message shows both the expected hex and the actual colour.
		Assert.True(Near(hex, r.material.GetColor(property)), hex + " " + r.material.GetColor(property));
	}

	[Fact]
	public void PlayStartsARoundOnTheFirstPlatform() {
		Open("Splash");
		Driver.Seconds(6);
		// A leftover score of 4 checks that pressing play resets the score to 0.
		ManagerUIScore.currentScore = 4;
		Assert.True(Driver.Click("btnPlay"));
		Assert.Equal(DataPreferance.GameState.Running, DataPreferance.currentGameState);
		Assert.Equal(0, ManagerUIScore.currentScore);
		Assert.Equal(0, ManagerUI.instance.getCurrentChallengeType());
		Assert.True(ManagerUserInput.instance.gameObject.activeSelf);
		Assert.True(Ads0Manager.instance.bannerShown);
		Assert.False(On("tutLongPress"));
		Driver.Seconds(1.2f);
		// The long-press hint comes up only after a delay of at most 1.2 s.
		Assert.True(On("tutLongPress"));
		Assert.Equal("0", Label("textScore"));
		ManagerPlayerJump player = Player();
		Transform first = player.spawner.getStumpsQueueOf(0);
		Assert.Equal(first.position.x, player.transform.position.x, 3);
		// The player sits 0.5 above the first platform's Shooter child.
		Assert.Equal(first.Find("Shooter").position.y + 0.5f, player.transform.position.y, 3);
	}

	[Fact]
	public void HoldSinksTheLauncherAndReleaseJumpsFartherTheLongerItWasHeld() {
		ManagerPlayerJump player = Play();
		Transform shooter = player.spawner.getStumpsQueueOf(0).Find("Shooter");
		AudioSource sound = ManagerSound.instance.sfxSources[ManagerSound.shooter_shrink];
		Driver.Press();
		Driver.Seconds(0.5f);
		Assert.True(sound.isPlaying);
		Assert.InRange(shooter.localPosition.y, 0.03f, 0.07f);
		// After half a second of holding, the Shooter has sunk to about 0.05 local y while the
		// shrink sound plays, and the player rides it at 0.5 above.
		Assert.Equal(shooter.position.y + 0.5f, player.transform.position.y, 3);
		Driver.Seconds(1);
		float lowest = shooter.localPosition.y;
		Driver.Seconds(0.5f);
		// It stops at the first frame at or past -0.1, one step of 0.4/30 at most below it.
		Assert.InRange(lowest, -0.1f - 0.4f / 30, -0.1f);
		// Half a second later the Shooter has not moved and the sound has stopped, so the sink
		// ends at its floor.
		Assert.Equal(lowest, shooter.localPosition.y);
		Assert.False(sound.isPlaying);
		Driver.Release();
		Driver.Seconds(0.3f);
		// 0.3 s after release, the Shooter has sprung back up to about 0.24 to 0.32.
		Assert.InRange(shooter.localPosition.y, 0.24f, 0.32f);
		float far = player.transform.position.x;
		// The long hold throws the player past x 3 and above y 1 within that 0.3 s.
		Assert.True(far > 3 && player.transform.position.y > 1, player.transform.position.ToString());

		Driver.Seconds(3);
		Tap("btnGOverReplay");
		Driver.Seconds(1);
		player = Player();
		Jump(9);
		// After a replay, a 9-frame jump must end at or past far - 2, and far itself must be at
		// least 2.
		Assert.InRange(far - 2, 0, player.transform.position.x);
	}

	[Fact]
	public void LandingScoresMovesTheCameraRecyclesAndTakesTheCoin() {
		ManagerPlayerJump player = Play();
		Transform first = player.spawner.getStumpsQueueOf(0), next = player.spawner.getStumpsQueueOf(1);
		// The coin is visible when the round starts, and the first landing collects it.
		Assert.True(player.spawner.CoinOnGame.activeSelf);
		JumpToNext(player);
		Assert.Equal(1, ManagerUIScore.currentScore);
		Assert.Equal("1", Label("textScore"));
		Assert.Equal(next.position.x, player.transform.position.x, 3);
		// After landing, the camera sits 2 units ahead of the player in x.
		Assert.Equal(next.position.x + 2, Camera.main.transform.position.x, 3);
		Assert.False(first.gameObject.activeSelf);
		// The left platform is deactivated and the queue shifts, so the landed platform becomes
		// index 0.
		Assert.Same(next, player.spawner.getStumpsQueueOf(0));
		Transform added = player.spawner.getStumpsQueueOf(1);
		Assert.Equal("2", added.Find("textNum").GetComponent<TextMesh>().text);
		Assert.Equal(0, added.position.y, 3);
		// The newly filled index 1 is labelled 2, sits at y 0 and lies 3.5 to 6.5 units past the
		// landed platform.
		Assert.InRange(added.position.x - next.position.x, 3.5f, 6.5f);
		Assert.True(ManagerPlayerJump.rearrangeComplete);
		Assert.InRange(next.Find("Shooter").localPosition.y, 0.25f, 0.3f);
		Assert.Equal(next.Find("Shooter").position.y + 0.5f, player.transform.position.y, 3);
		Assert.False(player.spawner.CoinOnGame.activeSelf);
		Assert.Equal(1, ManagerUIScore.currentCoin);
		// Collecting the coin hides it and sets both the round's coin count and its label to 1.
		Assert.Equal("1", Label("textTotalCoin"));
		JumpToNext(player);
		Assert.Equal(2, ManagerUIScore.currentScore);
	}

	[Fact]
	public void AMissEndsTheRoundAndGameOverLeadsToReplayTheShopOrHome() {
		ManagerPlayerJump player = Play();
		JumpToNext(player);
		Miss();
		Assert.Equal(DataPreferance.GameState.GameOver, DataPreferance.currentGameState);
		Assert.Equal(1, DataPreferance.getNumOfTimesGamePlayed());
		Assert.Equal(1, DataPreferance.getBestScore(1));
		Assert.Equal(new[] { 1, 0, 0, 0 }, DataPreferance.getLastScoreDNA());
		Assert.Equal(new[] { 1, 0, 0, 0 }, DataPreferance.getLastCoinDNA());
		// One landing and then a miss give one game played and a best score of 1 for mode 1. Slot
		// 0 of the newest-first lists holds score 1, coin 1 and 2 jumps, counting the miss.
		Assert.Equal(new[] { 2, 0, 0, 0 }, DataPreferance.getLastJumpDNA());
		Assert.NotNull(NativeShare.screenshotTex2D);
		foreach (string n in "panelGameOver panelTop panelBottom panelChallengeMain btnGOverCrtrSelection".Split(' ')) Assert.True(On(n), n);
		Assert.Equal("CHALLENGE 1  2/3", Label("textChallengeTitle"));
		// Exactly one interstitial is expected at the first game over.
		Assert.Equal(1, Ads0Manager.instance.interstitials);
		Assert.False(ManagerUserInput.instance.gameObject.activeSelf);

		Tap("btnGOverReplay");
		Driver.Seconds(1);
		// Replay destroys the old player, and the new round starts again at x 0.
		Assert.False(player);
		player = Player();
		Assert.False(On("panelGameOver"));
		Assert.Equal(DataPreferance.GameState.Running, DataPreferance.currentGameState);
		Assert.Equal(0, player.transform.position.x, 3);
		ManagerUIOffers.isUserAgreeRVideo = true;
		Miss();
		Assert.Equal(1, Ads0Manager.instance.interstitials);
		Assert.Equal(1, Ads0Manager.instance.videos);
		// With isUserAgreeRVideo set, the second game over adds a video, not another interstitial,
		// and panelDiffOffer appears.
		Assert.True(On("panelDiffOffer"));

		DataPreferance.addToAvailableCoin(500);
		Tap("btnGOverCrtrSelection");
		Assert.True(On("panelCharacterSelection"));
		Tap("BtnPerCharacter_3");
		Tap("btnPlayMultiTask");
		Assert.True(Driver.Click("btnPlayMultiTask"));
		Assert.Equal(3, DataPreferance.getCurrentCrtrId());
		// 500 coins cover crtr 3's price of 100. The first tap buys it, the click plays with it,
		// and the player's look switches at once.
		Assert.Equal("crtr_3", player.look.GetComponent<SpriteRenderer>().sprite.name);
		Driver.Seconds(1);
		Assert.False(player);
		player = Player();
		// The rebuilt round's player also wears crtr_3.
		Assert.Equal("crtr_3", player.look.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(DataPreferance.GameState.Running, DataPreferance.currentGameState);
		Assert.False(On("panelCharacterSelection"));
		ManagerUI.instance.GetComponent<ManagerUICrtrSelection>().isAvaterMesh = true;
		ManagerUI.instance.GetComponent<ManagerUICrtrSelection>().CrtrChangedHappendExplicitly();
		Assert.False(player.look.GetComponent<SpriteRenderer>().enabled);
		// With isAvaterMesh on, an explicit change hides the sprite renderer and puts a Crtr_3
		// clone under look.
		Assert.Equal("Crtr_3(Clone)", player.look.GetChild(0).name);

		Driver.Seconds(1.5f);
		Miss();
		Tap("btnGOverToHome");
		Driver.Seconds(1.5f);
		Assert.False(player);
		Assert.True(On("btnPlay"));
		Assert.False(On("panelGameOver"));
		// Going home destroys the round's player, brings back the play button and places a fresh
		// player at x 0.
		Assert.Equal(0, Player().transform.position.x, 3);
	}

	[Fact]
	public void PauseAlmostStopsTimeAndItsPanelResumesGoesHomeOrShowsMoreGames() {
		ManagerPlayerJump player = Play();
		Driver.Press();
		Driver.Step(FramesToNext(player));
		Driver.Release();
		// The player holds long enough to reach the next platform, then pauses 4 frames into the
		// flight.
		Driver.Step(4);
		Tap("btnPause");
		float x = player.transform.position.x;
		Driver.Seconds(2);
		Assert.Equal(0.0001f, Time.timeScale);
		Assert.Equal(DataPreferance.GameState.Pause, DataPreferance.currentGameState);
		Assert.True(On("panelPauseMenu"));
		// Pause sets timeScale to 0.0001 rather than 0, so over 2 s the player may drift at most
		// 0.01.
		Assert.InRange(player.transform.position.x - x, 0, 0.01f);
		Tap("btnPauseToPlay");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(DataPreferance.GameState.Running, DataPreferance.currentGameState);
		Assert.False(On("panelPauseMenu"));
		Driver.Seconds(2);
		// Resuming restores a timeScale of 1, and the interrupted jump still lands, for a score of
		// 1.
		Assert.Equal(1, ManagerUIScore.currentScore);

		Tap("btnPause");
		Driver.Key(KeyCode.Escape);
		Driver.Step();
		Assert.Equal(1, Time.timeScale);
		Assert.False(On("panelPauseMenu"));
		// Escape while paused resumes just as the play button does.
		Assert.Equal(DataPreferance.GameState.Running, DataPreferance.currentGameState);
		JumpToNext(player);
		Assert.Equal(2, ManagerUIScore.currentScore);

		Tap("btnPause");
		Tap("btnPauseMoreGames");
		// More games opens its URL while the pause panel stays up, so home can be tapped next.
		Assert.Equal("https://example.com/store/studio", Application.lastOpenedURL);
		Tap("btnPauseToHome");
		Driver.Seconds(1.5f);
		// Going home from pause also puts timeScale back to 1.
		Assert.Equal(1, Time.timeScale);
		Assert.True(On("btnPlay"));
		Assert.False(player);
	}

	[Fact]
	public void APressWhileRunningDrawsTheDottedDragUntilRelease() {
		Open("Splash");
		Driver.Seconds(6);
		Driver.Press();
		Driver.Step(2);
		// A press on the home screen, before play, draws no dots.
		Assert.False(On("img0"));
		Driver.Release();
		Driver.Step(2);
		Tap("btnPlay");
		Driver.Seconds(1.5f);
		Driver.Press();
		Driver.Step(2);
		Driver.Drag(300);
		Driver.Step(2);
		Camera ui = ManagerUI.instance.uiCamera;
		// The press starts at screen point 540, 960, and the drag moves it 300 pixels right. Both
		// points map through the UI camera at depth 99.
		Vector3 from = ui.ScreenToWorldPoint(new Vector3(540, 960, 99)), to = ui.ScreenToWorldPoint(new Vector3(840, 960, 99));
		Transform[] dots = Enumerable.Range(0, 7).Select(i => Driver.Find("DottedDrag/img" + i)?.transform).ToArray();
		Assert.All(dots, Assert.NotNull);
		Assert.Equal(from, dots[0].position);
		Assert.Equal(Vector3.Lerp(from, to, 0.5f), dots[3].position);
		// The seven dots run evenly from the press point to the drag point, so dot 3 is the
		// midpoint.
		Assert.Equal(to, dots[6].position);
		Driver.Release();
		Driver.Step(2);
		// Releasing deactivates every dot.
		Assert.All(dots, d => Assert.False(d.gameObject.activeSelf));
	}

	[Fact]
	public void TheCameraFollowsAndTheColoursChangeEachRoundAndWithTypeA() {
		ManagerPlayerJump player = Play();
		// Each lookup finds a backdrop renderer under the current player's game camera again,
		// because replay replaces the player.
		Func<string, Renderer> part = n => Player().gameCam.gameCamera.transform.Find(n).GetComponent<Renderer>();
		AssertColor(DataConstants.bgTopColors_B[0], part("Background"), "_TopColor");
		AssertColor(DataConstants.bgBottomColors_B[0], part("Background"), "_BottomColor");
		AssertColor(DataConstants.foregroundColors_B[0], part("Foreground"), "_Color");
		// The first round uses index 0 of every _B palette.
		AssertColor(DataConstants.GlowFog_1Colors_B[0], part("GlowFog_1"), "_Color");
		JumpToNext(player);
		JumpToNext(player);
		// After two landings the camera still sits 2 units ahead of the player.
		Assert.Equal(player.transform.position.x + 2, Camera.main.transform.position.x, 3);
		Miss();
		Tap("btnGOverReplay");
		Driver.Seconds(1);
		// Replay moves every _B palette on to index 1.
		AssertColor(DataConstants.bgTopColors_B[1], part("Background"), "_TopColor");
		AssertColor(DataConstants.foregroundColors_B[1], part("Foreground"), "_Color");
		AssertColor(DataConstants.GlowFog_1Colors_B[1], part("GlowFog_1"), "_Color");

		Player().gameCam.changeEnverionmentColorForType_A();
		Driver.Step(2);
		Assert.True(part("GlowFog_2").gameObject.activeSelf);
		// While the type A change runs, GlowFog_2 is active and its _Power is positive.
		Assert.True(part("GlowFog_2").material.GetFloat("_Power") > 0);
		Driver.Seconds(3);
		int a = Array.FindIndex(DataConstants.bgTopColors_A, hex => Near(hex, part("Background").material.GetColor("_TopColor")));
		Assert.InRange(a, 0, 4);
		// After 3 s the top colour matches one of the first five _A entries, and every other part
		// must use that same index.
		AssertColor(DataConstants.bgBottomColors_A[a], part("Background"), "_BottomColor");
		AssertColor(DataConstants.foregroundColors_A[a], part("Foreground"), "_Color");
		AssertColor(DataConstants.GlowFog_1Colors_A[a], part("GlowFog_1"), "_Color");
		Assert.False(part("GlowFog_2").gameObject.activeSelf);
		// When the change ends, GlowFog_2 is off again and its _Power is back at 0.
		Assert.Equal(0, part("GlowFog_2").material.GetFloat("_Power"));
	}
}
