/*
 * Plays the Board scene by clicking named objects through Driver. It is a two-sided game on 37
 * points, in which pieces step to a free neighbour or jump an opponent's piece to take it. The
 * tests check mode switches, refused steps, timed capture chains, the computer's replies, game
 * over and the pause panel. Moves are written as space-separated "x,y>x,y" pairs, and the field
 * last keeps the previous landing point across Play calls within a test.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoardTests : World {
	// Dual games (side 1 moves first) where side 1, then side 2, takes all of the other side's pieces.
	const string SideOneWins = "0,2>0,3 1,4>1,3 0,3>2,3 2,5>1,4 2,3>2,5 2,5>4,3 3,5>3,4 4,3>2,5 2,5>0,3 1,5>1,4 0,3>2,5 0,5>1,5 2,5>0,5 0,5>0,3 4,4>4,3 4,2>4,4 4,5>3,4 4,4>2,4 2,5.5>2,5 2,4>2,5.5 1.5,5.5>2,5 2,5.5>2,4 2.5,5.5>2,5 2,4>2,5.5 1,6>1.5,5.5 2,5.5>2,5 2,6>2,5.5 2,5>1,6 3,6>2,6 1,6>3,6 2,5.5>2,6 3,6>1,6";
	const string SideTwoWins = "0,2>0,3 0,4>0,2 1,2>0,3 0,2>0,4 2,2>2,3 2,4>2,2 3,2>2,3 1,4>3,2 4,2>4,3 4,4>4,2 0,1>1,2 2,2>0,2 1,1>1,2 0,2>2,2 2,1>1,2 2,2>0,2 1.5,0.5>2,1 3,2>1.5,0.5 3,1>3,2 4,2>2,2 4,1>3,2 2,2>4,2 2,0.5>2,1 1.5,0.5>3,2 2.5,0.5>2,1 3,2>1.5,0.5 2,0>2,0.5 1.5,0.5>2.5,0.5 1,0>1.5,0.5 0,2>1,2 3,0>2,1 1,2>2.5,0.5 1.5,0.5>2,1 2.5,0.5>1,2";
	// A Single game where side 1 takes all of the computer's pieces.
	const string SingleWins = "1,2>0,3 2,2>1,2 0,3>2,5 2,5>4,3 4,3>3,4 3,2>3,4 3,4>1,4 1,4>3,2 1,2>0,3 0,3>2,5 2,5>2,6 3,2>2,3 2,6>1,6 1,6>2,5 2,5>0,3 2,1>3,2 3,2>4,3 0,3>2,5 2,5>3,6 0,2>0,4 2,3>2,4 2,4>0,4 0,4>0,2 4,3>4,5 4,5>2,3";

	/// <summary>
	/// Turns "x,y" into the name piece_ followed by that Vector2's text; float.Parse uses the
	/// current culture, so fractional coordinates such as 2.5 need a culture with a dot decimal
	/// point.
	/// </summary>
	static GameObject Piece(string xy) {
		string[] p = xy.Split(',');
		return Driver.Find("piece_" + new Vector2(float.Parse(p[0]), float.Parse(p[1])));
	}

	static void Begin(string mode) {
		Open("Board");
		Driver.Click(mode);
		Driver.Step();
	}

	string last;

	// Taps each move's piece and point, then lets it slide; a move that does not go on from the last
	// landing point first waits out a capture countdown and the computer's move.
	void Play(string moves) {
		foreach (string move in moves.Split(' ')) {
			string[] m = move.Split('>');
			while (m[0] != last && Driver.Find("textEatTimeP1") != null || GMSholoGoti.isMovePrecessing) Driver.Step();
			foreach (string xy in m) {
				Driver.Click(Piece(xy).name);
				Driver.Step();
			}
			Driver.Seconds(1);
			last = m[1];
		}
	}

	static string Text(string name) {
		GameObject g = Driver.Find(name);
		// Null when the named object is absent, which lets the asserts check that a label or panel
		// is gone.
		return g == null ? null : g.GetComponent<Text>().text;
	}

	/// <summary>
	/// Counts points by the digit after "tag_": on a fresh board 37 - 16 - 16 = 5 are tag_0, the
	/// empty points. When lower is true the lower labels must match the counts; otherwise both must
	/// be missing, as in Single mode.
	/// </summary>
	static void AssertBoard(int side1, int side2, bool lower) {
		int[] tags = new int[3];
		foreach (Transform t in Driver.Find("ParentPieces").transform) tags[t.tag[4] - '0']++;
		Assert.Equal(new[] { 37 - side1 - side2, side1, side2 }, tags);
		Assert.Equal(20, Driver.Find("ParentLines").transform.childCount);
		Assert.Equal(new[] { "" + side1, "" + side2 }, new[] { Text("textRemainP1UP"), Text("textRemainP2UP") });
		Assert.Equal(lower ? new[] { "" + side1, "" + side2 } : new string[2], new[] { Text("textRemainP1Down"), Text("textRemainP2Down") });
	}

	[Fact]
	public void EachModeStartsAFreshBoard() {
		Begin("btnPlayerDual");
		Assert.Null(Driver.Find("panelPauseMenu"));
		AssertBoard(16, 16, true);
		Assert.False(Ads0Manager.instance.bannerShown);
		// Side 1 steps from 2,2 to 2,3, and side 2 jumps from 2,4 over it to 2,2, so side 1 drops
		// to 15.
		Play("2,2>2,3 2,4>2,2");
		AssertBoard(15, 16, true);
		Driver.Click("btnOption");
		Driver.Click("btnPlayerSingle");
		Driver.Step();
		AssertBoard(16, 16, false);
		Assert.Equal("tag_1", Piece("2,2").tag);
		Assert.True(Ads0Manager.instance.bannerShown);
		Driver.Click("btnOption");
		Driver.Click("btnPlayerOnline");
		Driver.Step();
		Assert.Equal(GMSholoGoti.playerMode.Single, GMSholoGoti.currentPlayerMode);
		AssertBoard(16, 16, false);
	}

	[Fact]
	public void APieceStepsOnlyToAnAdjacentFreePoint() {
		Begin("btnPlayerDual");
		// 2,2 to 0,3 is not accepted: nothing moves and side 1 keeps the turn.
		Play("2,2>0,3");
		Assert.Equal("tag_0", Piece("0,3").tag);
		Assert.Equal("tag_1", Piece("2,2").tag);
		Assert.False(GMSholoGoti.isPlayer2Turn);
		Play("2,2>2,3");
		Assert.Equal("tag_1", Piece("2,3").tag);
		Assert.Equal("tag_0", Piece("2,2").tag);
		Assert.True(GMSholoGoti.isPlayer2Turn);
		Play("1,4>1,3 4,2>4,3 0,5>1,4");
		Assert.Equal("tag_2", Piece("1,4").tag);
		Assert.False(GMSholoGoti.isPlayer2Turn);
		// Two move pairs tapped back to back: moving 3,2 to the empty 3,3 ends side 1's turn, so
		// the taps on 0,2 and 0,3 change nothing.
		foreach (string xy in new[] { "3,2", "3,3", "0,2", "0,3" }) {
			Driver.Click(Piece(xy).name);
			Driver.Step();
		}
		Driver.Seconds(1);
		Assert.Equal("tag_0", Piece("0,3").tag);
		Assert.True(GMSholoGoti.isPlayer2Turn);
	}

	[Fact]
	public void CapturesChainWithinTheCountdown() {
		Begin("btnPlayerDual");
		// The last move jumps 0,3 over side 2's piece on 1,3 to 2,3; the taken point turns tag_0
		// with its sprite hidden, and a 5-second countdown starts for further captures.
		Play("0,2>0,3 1,4>1,3 0,1>0,2 3,4>3,3 1,1>0,1 4,5>3,4 0,3>2,3");
		Assert.Equal("tag_0", Piece("1,3").tag);
		Assert.False(Piece("1,3").GetComponent<SpriteRenderer>().enabled);
		Assert.Equal("15", Text("textRemainP2UP"));
		Assert.Equal("5", Text("textEatTimeP1"));
		Driver.Seconds(1);
		Assert.Equal("4", Text("textEatTimeP1"));
		Assert.False(GMSholoGoti.isPlayer2Turn);
		// A second capture from the landing point resets the countdown to 5 and keeps the turn
		// with side 1.
		Play("2,3>4,3");
		Assert.Equal("tag_0", Piece("3,3").tag);
		Assert.Equal("tag_1", Piece("4,3").tag);
		Assert.Equal("14", Text("textRemainP2UP"));
		Assert.Equal("5", Text("textEatTimeP1"));
		Assert.False(GMSholoGoti.isPlayer2Turn);
		// 4.2 of the 5 seconds pass before two more captures from 4,3, so they still fall inside
		// the countdown.
		Driver.Seconds(4.2f);
		Play("4,3>4,5 4,5>2,3");
		Assert.Equal("12", Text("textRemainP2UP"));
		Assert.Null(Text("textEatTimeP1"));
		Assert.True(GMSholoGoti.isPlayer2Turn);
		Driver.Click(Piece("2,4").name);
		// Side 2 selecting a piece and then idling for five seconds does not lose the turn.
		Driver.Seconds(5);
		Assert.True(GMSholoGoti.isPlayer2Turn);
		Play("2,5>3,4 2,3>2,5 2,5>2,4");
		Assert.Null(Text("textEatTimeP1"));
		Driver.Click(Piece("1,5").name);
		Driver.Seconds(5);
		Assert.True(GMSholoGoti.isPlayer2Turn);
	}

	[Fact]
	public void ComputerStepsByPriorityAndCapturesWhenItCan() {
		// Runs under de-DE culture, whose decimal separator is a comma, and returns to the
		// invariant culture at the end.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Begin("btnPlayerSingle");
		Play("1,2>0,3");
		// One second after side 1's move the computer has not yet replied; two seconds later its
		// piece has stepped from 1,4 to 2,3.
		Driver.Seconds(1);
		Assert.Equal("tag_0", Piece("2,3").tag);
		Driver.Seconds(2);
		Assert.Equal("tag_2", Piece("2,3").tag);
		Assert.Equal("tag_0", Piece("1,4").tag);
		Assert.False(GMSholoGoti.isPlayer2Turn);
		// Side 1 jumps from 3,2 over 2,3 to 1,4; within three seconds the computer takes the piece
		// on 1,4 back.
		Play("3,2>1,4");
		Assert.Equal("15", Text("textRemainP2UP"));
		Driver.Seconds(3);
		Assert.Equal("tag_0", Piece("1,4").tag);
		Assert.Equal("15", Text("textRemainP1UP"));
		Assert.Equal("tag_2", Piece("3,4").tag);
		Assert.False(GMSholoGoti.isPlayer2Turn);
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
	}

	[Fact]
	public void GameOverWhenASideHasNoPieces() {
		Begin("btnPlayerDual");
		Play(SideOneWins);
		Driver.Seconds(1);
		Assert.Equal("Congratulation, You Win!", Text("gameOverTitle"));
		// One interstitial is counted for each game over.
		Assert.Equal(1, Ads0Manager.instance.interstitials);
		Driver.Click("btnGOPlayAgain");
		Driver.Step();
		Assert.Null(Driver.Find("panelGameOver"));
		AssertBoard(16, 16, true);
		Play(SideTwoWins);
		Driver.Seconds(1);
		Assert.Equal("Sorry, Try Again!", Text("gameOverTitle"));
		Assert.Equal(2, Ads0Manager.instance.interstitials);
		Driver.Click("btnOption");
		Driver.Click("btnPlayerSingle");
		Driver.Step();
		Play(SingleWins);
		Driver.Seconds(3);
		Assert.Equal("Congratulation, You Win!", Text("gameOverTitle"));
		Assert.False(GMSholoGoti.isMovePrecessing);
	}

	[Fact]
	public void PausePanelOpensClosesAndExits() {
		Open("Board");
		Assert.NotNull(Driver.Find("panelPauseMenu"));
		// Each Escape is followed by a step before the panel is checked, while the button clicks
		// below are checked at once.
		Driver.Key(KeyCode.Escape);
		Driver.Step();
		Assert.Null(Driver.Find("panelPauseMenu"));
		Driver.Key(KeyCode.Escape);
		Driver.Step();
		Assert.NotNull(Driver.Find("panelPauseMenu"));
		Driver.Click("btnPausePlayAgain");
		Assert.Null(Driver.Find("panelPauseMenu"));
		Driver.Click("btnOption");
		Assert.NotNull(Driver.Find("panelPauseMenu"));
		Assert.False(Driver.QuitRequested);
		Driver.Click("btnPauseExit");
		Assert.True(Driver.QuitRequested);
	}
}
