using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the shipped challenges in order. The current one is saved in PlayerPrefs and moves on when a
/// round meets its target.
/// </summary>
public class ManagerUIChallenges : MonoBehaviour {
	public GameObject panelChallengeMain;
	public Text textChallengeTitle;
	public Text textChallengeInfo;
	public GameObject panelChallengeSkip;

	/// <summary>
	/// Type 0 teaches the long press, type 1 counts one round, type 2 counts the sum of this round
	/// and the three before it. forMachine names the value counted: score, coin or jump.
	/// </summary>
	List<ItemChallenges> allChallenges = new List<ItemChallenges> {
		new ItemChallenges { forHuman = "Hold, let go and jump 3 times", forMachine = "jump", type = 0, step = 3 },
		new ItemChallenges { forHuman = "Score 5 in one game", forMachine = "score", type = 1, step = 5 },
		new ItemChallenges { forHuman = "Collect a coin in one game", forMachine = "coin", type = 1, step = 1 },
		new ItemChallenges { forHuman = "Score 15 over your last 4 games", forMachine = "score", type = 2, step = 15 },
		new ItemChallenges { forHuman = "Jump 10 times in one game", forMachine = "jump", type = 1, step = 10 },
		new ItemChallenges { forHuman = "Score 10 in one game", forMachine = "score", type = 1, step = 10 },
		new ItemChallenges { forHuman = "Score 30 over your last 4 games", forMachine = "score", type = 2, step = 30 },
		new ItemChallenges { forHuman = "Collect 3 coins in one game", forMachine = "coin", type = 1, step = 3 },
		new ItemChallenges { forHuman = "Score 50 over your last 4 games", forMachine = "score", type = 2, step = 50 },
		new ItemChallenges { forHuman = "Score 25 in one game", forMachine = "score", type = 1, step = 25 }
	};

	bool isWonThisRound;
	int roundProgress;

	void Start () {
		panelChallengeMain.SetActive (false);
		panelChallengeSkip.SetActive (false);
	}

	int getCurrentIndex () {
		return PlayerPrefs.GetInt ("challenge_current", 0);
	}

	/// <summary>
	/// Once all are won, the last one stays current.
	/// </summary>
	ItemChallenges getCurrentChallenge () {
		return allChallenges[Mathf.Min (getCurrentIndex (), allChallenges.Count - 1)];
	}

	public int getCurrentChallengeNumber () {
		return Mathf.Min (getCurrentIndex (), allChallenges.Count - 1) + 1;
	}

	public int getCurrentChallengeType () {
		return getCurrentChallenge ().type;
	}

	public bool isChallengeCompletelyWin () {
		return getCurrentIndex () >= allChallenges.Count;
	}

	public bool shouldShowMultiScore () {
		return !isChallengeCompletelyWin () && getCurrentChallengeType () == 2;
	}

	public void GameStartResettle () {
		isWonThisRound = false;
		roundProgress = 0;
		panelChallengeSkip.SetActive (false);
	}

	/// <summary>
	/// Runs before the round is saved to the DNA, so the last values there are the earlier rounds.
	/// </summary>
	public void GameOverResettle () {
		if (isChallengeCompletelyWin ()) return;
		ItemChallenges current = getCurrentChallenge ();
		roundProgress = roundValueOf (current.forMachine);
		if (current.type == 2) {
			int[] earlier = lastValuesOf (current.forMachine);
			for (int i = 0; i < 3; i++) roundProgress += earlier[i];
		}
		isWonThisRound = roundProgress >= current.step;
		if (isWonThisRound) {
			PlayerPrefs.SetInt ("challenge_current", getCurrentIndex () + 1);
			PlayerPrefs.Save ();
		}
	}

	int roundValueOf (string what) {
		if (what == "coin") return ManagerUIScore.currentCoin;
		if (what == "jump") return ManagerUIScore.currentJump;
		return ManagerUIScore.currentScore;
	}

	int[] lastValuesOf (string what) {
		if (what == "coin") return DataPreferance.getLastCoinDNA ();
		if (what == "jump") return DataPreferance.getLastJumpDNA ();
		return DataPreferance.getLastScoreDNA ();
	}

	/// <summary>
	/// withResult adds this round's outcome to the title; withSkip also opens the skip panel.
	/// </summary>
	public void ShowOrHideChallengeMain (bool isShow, bool withResult, bool withSkip, float posY) {
		if (isShow) {
			Vector3 pos = panelChallengeMain.transform.localPosition;
			pos.y = posY; panelChallengeMain.transform.localPosition = pos;

			bool allDone = isChallengeCompletelyWin ();
			ItemChallenges current = getCurrentChallenge ();
			textChallengeTitle.text = allDone ? "ALL CHALLENGES WON" : "CHALLENGE " + getCurrentChallengeNumber ();
			textChallengeInfo.text = allDone ? "" : current.forHuman;
			if (withResult && !allDone) {
				if (isWonThisRound) textChallengeTitle.text = "WON! NEXT " + textChallengeTitle.text;
				else textChallengeTitle.text += "  " + roundProgress + "/" + current.step;
			}
		}
		panelChallengeSkip.SetActive (isShow && withSkip);
		StartCoroutine (ManagerUI.instance.playAnimByElmevo (0f, panelChallengeMain, isShow));
	}
}
