using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps this round's score, coins, jumps and distance, shows them with the best score and the
/// coin total, and saves them at game over.
/// </summary>
public class ManagerUIScore : MonoBehaviour {
	public static ManagerUIScore instance;

	// Counters of the running round; the player adds jumps and distance.
	public static int currentScore;
	public static int currentCoin;
	public static int currentJump;
	public static int currentDistance;
	/// <summary>
	/// Game overs in a row that did not beat the best score.
	/// </summary>
	public static int continousFailed;
	public static Vector3 worldPosOfTotalCoinImage;

	public GameObject panelScoreStuff;
	public Text textScore;
	public Text textBestScore;
	public Text textTotalCoin;
	public Transform imgTotalCoin;

	[Header("Last Four Scores")]
	public GameObject panelMultiScoreGame;
	public Text textMultiScoreGame;
	public GameObject panelMultiScoreGOver;
	public Text textMultiScoreGOver;

	/// <summary>
	/// This round's score over the best of the current mode; 0 while there is no best yet.
	/// </summary>
	public static float gameCompleteness () {
		int best = DataPreferance.getBestScore (DataPreferance.getGameModeID ());
		if (best == 0) return 0;
		return (float)currentScore / best;
	}

	void Awake () {
		if (!instance) instance = this;
	}

	void Start () {
		// Flying coins head for this point.
		worldPosOfTotalCoinImage = imgTotalCoin.position;
		RefreshAllUIScore ();
	}

	public void ResetUIScore () {
		currentScore = 0;
		currentCoin = 0;
		currentJump = 0;
		currentDistance = 0;
		RefreshAllUIScore ();
	}

	public void addToScore (int howMany) {
		currentScore += howMany;
		textScore.text = currentScore.ToString ();
	}

	public void RefreshAllUIScore () {
		textScore.text = currentScore.ToString ();
		textBestScore.text = DataPreferance.getBestScore (DataPreferance.getGameModeID ()).ToString ();
		textTotalCoin.text = DataPreferance.getAvailableTotalCoin ().ToString ();
	}

	public void saveBestScoreToPref () {
		int modeId = DataPreferance.getGameModeID ();
		if (currentScore > DataPreferance.getBestScore (modeId)) {
			continousFailed = 0;
		} else {
			continousFailed++;
		}
		DataPreferance.setBestScore (modeId, currentScore);
		textBestScore.text = DataPreferance.getBestScore (modeId).ToString ();
	}

	public void SaveEveryScoreToTheirDNA () {
		DataPreferance.setToLastScoreDNA (currentScore);
		DataPreferance.setToLastCoinDNA (currentCoin);
		DataPreferance.setToLastJumpDNA (currentJump);
		DataPreferance.setToLastDistanceDNA (currentDistance);
	}

	/// <summary>
	/// The coins are saved at once; the total text follows after the delay, counting up when
	/// animated.
	/// </summary>
	public void addToTotalCoinWithAnim (int howMany, float delay = 0f, bool isAnim = true) {
		int fromTotal = DataPreferance.getAvailableTotalCoin ();
		currentCoin += howMany;
		DataPreferance.addToAvailableCoin (howMany);
		StartCoroutine (RoutineTotalCoinText (fromTotal, DataPreferance.getAvailableTotalCoin (), delay, isAnim));
	}

	IEnumerator RoutineTotalCoinText (int fromTotal, int toTotal, float delay, bool isAnim) {
		if (delay > 0) yield return new WaitForSeconds (delay);
		if (isAnim) {
			// At most 30 steps, one a frame, so a big gift still lands in about a second.
			int step = Mathf.Max (1, (toTotal - fromTotal) / 30);
			for (int shown = fromTotal; shown < toTotal; shown += step) {
				textTotalCoin.text = shown.ToString ();
				yield return null;
			}
		}
		textTotalCoin.text = toTotal.ToString ();
	}

	public void HideOrShowUIScoreStuff (float delay, bool isShow) {
		StartCoroutine (RoutineShowPanel (delay, panelScoreStuff, isShow, null));
	}

	public void HideOrShowMultiScoreAtGame (float delay, bool isShow) {
		StartCoroutine (RoutineShowPanel (delay, panelMultiScoreGame, isShow, textMultiScoreGame));
	}

	public void HideOrShowMultiScoreAtGOver (float delay, bool isShow) {
		StartCoroutine (RoutineShowPanel (delay, panelMultiScoreGOver, isShow, textMultiScoreGOver));
	}

	IEnumerator RoutineShowPanel (float delay, GameObject panel, bool isShow, Text textLastFour) {
		if (delay > 0) yield return new WaitForSeconds (delay);
		// The last four scores are read when shown, so at game over they include this round.
		if (textLastFour) textLastFour.text = string.Join ("  ", DataPreferance.getLastScoreDNA ());
		panel.SetActive (isShow);
	}
}
