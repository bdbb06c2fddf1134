/*
 * Checks the saved-data rules of DataPreferance through its static calls. The mode id wraps after
 * 4 and best scores only rise. A four-slot list keeps the newest value first, and spending stops
 * at the balance. Sound flags are stored inverted, and unlock and spawn-time values persist.
 * Several tests first read defaults, such as mode 1 and both sound flags on.
 */
using UnityEngine;
using Xunit;

public class DataPreferanceTests : World {
	[Fact]
	public void ModeIdCyclesFromOneToFour() {
		Assert.Equal(1, DataPreferance.getGameModeID());
		int[] seen = new int[4];
		for (int i = 0; i < 4; i++) {
			DataPreferance.setGameModeIDToNext();
			seen[i] = DataPreferance.getGameModeID();
		}
		// Starting from 1, four steps give 2, 3 and 4, then wrap back to 1.
		Assert.Equal(new[] { 2, 3, 4, 1 }, seen);
	}

	[Fact]
	public void BestScoreOnlyRises() {
		DataPreferance.setBestScore(3, 7);
		DataPreferance.setBestScore(3, 5);
		Assert.Equal(7, DataPreferance.getBestScore(3));
		// A mode with no saved score reads 0.
		Assert.Equal(0, DataPreferance.getBestScore(1));
	}

	[Fact]
	public void LastFourKeepNewestFirst() {
		foreach (int v in new[] { 1, 2, 3, 5, -7 }) {
			DataPreferance.setToLastScoreDNA(v);
		}
		// Of five writes only the last four stay, newest first, and the -7 comes back as 7.
		Assert.Equal(new[] { 7, 5, 3, 2 }, DataPreferance.getLastScoreDNA());
	}

	[Fact]
	public void CoinsSpendOnlyUpToTheBalance() {
		DataPreferance.addToAvailableCoin(50);
		// Spending 60 out of 50 is refused as a whole, so the balance stays at 50 and does not go
		// negative.
		DataPreferance.subtractFromAvailableCoin(60);
		Assert.Equal(50, DataPreferance.getAvailableTotalCoin());
		DataPreferance.subtractFromAvailableCoin(50);
		Assert.Equal(0, DataPreferance.getAvailableTotalCoin());
	}

	[Fact]
	public void SoundFlagsAreStoredInvertedAndEnabledByDefault() {
		Assert.True(DataPreferance.isSFXEnable());
		Assert.True(DataPreferance.isBGMusicEnable());
		DataPreferance.isSFXEnable(false);
		DataPreferance.isBGMusicEnable(false);
		// Turning SFX off saves 1, the inverse of the enabled flag.
		Assert.Equal(1, PlayerPrefs.GetInt("game_sfx_status"));
		Assert.False(DataPreferance.isSFXEnable());
		Assert.False(DataPreferance.isBGMusicEnable());
	}

	[Fact]
	public void CrtrUnlockAndSpawnTimeNeverBelowZero() {
		Assert.False(DataPreferance.getIsCrtrUnlocked(4));
		DataPreferance.setIsCrtrUnlocked(4, true);
		Assert.True(DataPreferance.getIsCrtrUnlocked(4));
		DataPreferance.settleNextAlphabetSpwanTime(-11);
		Assert.Equal(10, DataPreferance.getNextAlphabetSpwanTime());
		DataPreferance.settleNextAlphabetSpwanTime(-10);
		Assert.Equal(0, DataPreferance.getNextAlphabetSpwanTime());
	}
}
