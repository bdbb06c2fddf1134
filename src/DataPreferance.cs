/*
 * Stores the game's persistent progress and settings in Unity PlayerPrefs, each under its own
 * string key, and keeps a few session-only flags in static fields. Most getters give a fallback
 * value when the key is missing, so callers need no setup before the first read. Several setters
 * read the current value first, then write a changed one, such as a running total, a best score or
 * a shifted history. The five last-run histories each hold four values, with the newest at slot 0.
 */
using UnityEngine;
public static class DataPreferance
{
	public enum GameState
	{
		None,
		Ready,
		Running,
		Pause,
		GameOver
	}

	/// <summary>
	/// Holds the session's state only and is not saved; other code, such as the drag line, checks
	/// it against Running.
	/// </summary>
	public static GameState currentGameState;
	public static bool playerGravityEnabled;
	public static bool eachFirstRun = true;
	public static bool isLoadingAnything;

	/// <summary>
	/// Cycles the mode through 1 to 4, starting from 1 when nothing is stored. For example, a
	/// stored 4 gives 5, which is past the maximum of 4, so 1 is written.
	/// </summary>
	public static void setGameModeIDToNext()
	{
		int max = 4;
		int id = getGameModeID() + 1;
		if (max < id) {
			id = 1;
		}
		PlayerPrefs.SetInt ("game_mode", id);
	}

	public static void setGameModeIDDirect (int theValue){
		PlayerPrefs.SetInt ("game_mode", theValue);
	}

	public static int getGameModeID(){
		return PlayerPrefs.GetInt ("game_mode", 1);
	}

	public static void addToNumOfTimesGamePlayed (int theNum)
	{
		PlayerPrefs.SetInt ("game_played_num", (getNumOfTimesGamePlayed () + theNum));
	}

	public static int getNumOfTimesGamePlayed ()
	{
		return PlayerPrefs.GetInt ("game_played_num", 0);
	}

	/// <summary>
	/// Writes only when the new value beats the stored one. Because a missing key reads as 0, a
	/// score of zero or below is never saved.
	/// </summary>
	public static void setBestScore (int ofLevelId, int theValue)
	{
		int prevValue = getBestScore (ofLevelId);
		if (prevValue < theValue) {
			PlayerPrefs.SetInt ("game_best_score_" + ofLevelId, theValue);
		}
	}

	public static int getBestScore (int ofLevelId)
	{
		return PlayerPrefs.GetInt ("game_best_score_" + ofLevelId, 0);
	}

	/// <summary>
	/// Moves the four-slot history down by one and puts the new value at slot 0, so the oldest
	/// value is lost. The loop writes from `all`, which was read before any write. For example,
	/// [5,3,2,1] with -7 becomes [7,5,3,2], because the new value is stored as its absolute value.
	/// </summary>
	public static void setToLastScoreDNA (int theValue)
	{
		int[] all = getLastScoreDNA ();
		for (int i = 0; i < all.Length; i++) {
			if (i==0) {
				PlayerPrefs.SetInt ("game_last_score_" + i, Mathf.Abs(theValue));
			} else {
				PlayerPrefs.SetInt ("game_last_score_" + i, all[i-1]);
			}
		}
	}

	public static int[] getLastScoreDNA ()
	{
		int[] values = new int[4];
		for (int i = 0; i < values.Length; i++) {
			values [i] = PlayerPrefs.GetInt ("game_last_score_" + i, 0);
		}
		return values;
	}

	public static void setToLastCoinDNA (int theValue)
	{
		int[] all = getLastCoinDNA ();
		for (int i = 0; i < all.Length; i++) {
			if (i==0) {
				PlayerPrefs.SetInt ("game_last_coin_" + i, Mathf.Abs(theValue));
			} else {
				PlayerPrefs.SetInt ("game_last_coin_" + i, all[i-1]);
			}
		}
	}

	public static int[] getLastCoinDNA ()
	{
		int[] values = new int[4];
		for (int i = 0; i < values.Length; i++) {
			values [i] = PlayerPrefs.GetInt ("game_last_coin_" + i, 0);
		}
		return values;
	}

	public static void setToLastJumpDNA (int theValue)
	{
		int[] all = getLastJumpDNA ();
		for (int i = 0; i < all.Length; i++) {
			if (i==0) {
				PlayerPrefs.SetInt ("game_last_jump_" + i, Mathf.Abs(theValue));
			} else {
				PlayerPrefs.SetInt ("game_last_jump_" + i, all[i-1]);
			}
		}
	}

	public static int[] getLastJumpDNA ()
	{
		int[] values = new int[4];
		for (int i = 0; i < values.Length; i++) {
			values [i] = PlayerPrefs.GetInt ("game_last_jump_" + i, 0);
		}
		return values;
	}

	public static void setToLastLifeDNA (int theValue)
	{
		int[] all = getLastLifeDNA ();
		for (int i = 0; i < all.Length; i++) {
			if (i==0) {
				PlayerPrefs.SetInt ("game_last_life_" + i, Mathf.Abs(theValue));
			} else {
				PlayerPrefs.SetInt ("game_last_life_" + i, all[i-1]);
			}
		}
	}

	public static int[] getLastLifeDNA ()
	{
		int[] values = new int[4];
		for (int i = 0; i < values.Length; i++) {
			values [i] = PlayerPrefs.GetInt ("game_last_life_" + i, 0);
		}
		return values;
	}

	public static void setToLastDistanceDNA (int theValue)
	{
		int[] all = getLastDistanceDNA ();
		for (int i = 0; i < all.Length; i++) {
			if (i==0) {
				PlayerPrefs.SetInt ("game_last_distance_" + i, Mathf.Abs(theValue));
			} else {
				PlayerPrefs.SetInt ("game_last_distance_" + i, all[i-1]);
			}
		}
	}

	public static int[] getLastDistanceDNA ()
	{
		int[] values = new int[4];
		for (int i = 0; i < values.Length; i++) {
			values [i] = PlayerPrefs.GetInt ("game_last_distance_" + i, 0);
		}
		return values;
	}

	public static void addToTotalScore (int theValue)
	{
		PlayerPrefs.SetInt ("game_total_score", (getTotalScore ()+ Mathf.Abs(theValue)));
	}

	/// <summary>
	/// Subtracts only when the total is strictly greater than the amount. A total of 10 with an
	/// amount of 10 is left at 10, while the coin version below allows it to reach zero.
	/// </summary>
	public static void subtractFromTotalScore (int theValue)
	{
		int prevValue = getTotalScore ();
		if (prevValue > theValue) {
			PlayerPrefs.SetInt ("game_total_score", (prevValue - Mathf.Abs(theValue)));
		}
	}

	public static int getTotalScore ()
	{
		return PlayerPrefs.GetInt ("game_total_score",0);
	}

	public static void addToAvailableCoin (int theValue)
	{
		PlayerPrefs.SetInt ("game_available_coin", (getAvailableTotalCoin () + theValue));
	}

	public static void subtractFromAvailableCoin (int theValue)
	{
		int prevValue = getAvailableTotalCoin ();
		if (prevValue >= theValue) {
			PlayerPrefs.SetInt ("game_available_coin", (prevValue - Mathf.Abs(theValue)));
		}
	}

	public static int getAvailableTotalCoin ()
	{
		return PlayerPrefs.GetInt ("game_available_coin",0);
	}

	public static void isBGMusicEnable (bool theValue)
	{
		// The stored value is inverted: 0 means on and 1 means off. A missing key reads as 0, so
		// music counts as on until it is turned off; the SFX pair below works the same way.
		PlayerPrefs.SetInt ("game_bgmusic_status", theValue?0:1);
	}

	public static bool isBGMusicEnable ()
	{
		return PlayerPrefs.GetInt ("game_bgmusic_status")==0?true:false;
	}

	public static void isSFXEnable (bool theValue)
	{
		PlayerPrefs.SetInt ("game_sfx_status", theValue?0:1);
	}

	public static bool isSFXEnable ()
	{
		return PlayerPrefs.GetInt ("game_sfx_status")==0?true:false;
	}

	public static void AddNumOfTimesRateUsDialogShown (int theValue)
	{
		PlayerPrefs.SetInt ("review_status", (NumOfTimesRateUsDialogShown ()+theValue));
	}

	public static int NumOfTimesRateUsDialogShown ()
	{
		return PlayerPrefs.GetInt ("review_status",0);
	}

	public static void setIsCrtrUnlocked (int crtrId, bool theValue)
	{
		PlayerPrefs.SetInt("game_crtr_status_"+crtrId,theValue?1:0);
	}

	public static bool getIsCrtrUnlocked (int crtrId)
	{
		// Only a stored 1 counts as unlocked, so an id that was never set reads as locked.
		return PlayerPrefs.GetInt("game_crtr_status_"+crtrId)==1?true:false;
	}

	public static void setCurrentCrtrId (int theValue)
	{
		PlayerPrefs.SetInt("current_crtr_id",theValue);
	}

	public static int getCurrentCrtrId ()
	{
		return PlayerPrefs.GetInt ("current_crtr_id",0);
	}

	public static void setTillUnlockedTotalLevel (int theValue)
	{
		PlayerPrefs.SetInt("game_level_status",theValue);
	}

	public static int getTillUnlockedTotalLevel ()
	{
		return PlayerPrefs.GetInt("game_level_status",0);
	}

	public static void setTillUnlockedTotalCar (int theValue)
	{
		PlayerPrefs.SetInt("game_car_status",theValue);
	}

	public static int getTillUnlockedTotalCar ()
	{
		return PlayerPrefs.GetInt("game_car_status",0);
	}

	/// <summary>
	/// Adds a signed delta to the stored time, which starts at 10, and skips the write if the
	/// result would be negative. For example, 10 plus -12 gives -2, so nothing is stored.
	/// </summary>
	public static void settleNextAlphabetSpwanTime (int theValue)
	{
		if ((getNextAlphabetSpwanTime () + theValue) >= 0) {
			PlayerPrefs.SetInt("next_alphabet_spawn",(getNextAlphabetSpwanTime () + theValue));
		}
	}

	public static int getNextAlphabetSpwanTime ()
	{
		return PlayerPrefs.GetInt("next_alphabet_spawn",10);
	}
}
