/*
 * Exercises helper classes directly, mostly without going through the offer screen: texture
 * cropping and hex colour parsing, the object pool, best score and failure streak keeping, the
 * challenge ladder, and the character lottery. Tests that need the game's managers open GameUI
 * first and then call their methods. Round ties the challenge steps together by resetting at game
 * start, setting the round's score and jumps, settling at game over and reading the challenge
 * number.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ProjectClassesTests : World {
	[Fact]
	public void CropKeepsTheRowsBetweenTheCutsAndColoursParseWithOptionalAlpha() {
		Texture2D source = new Texture2D(4, 200);
		Color[] rows = new Color[4 * 200];
		// Width 4, so i / 4 is the row index; each pixel's red holds its source row.
		for (int i = 0; i < rows.Length; i++) rows[i] = new Color(i / 4, 0, 0);
		source.SetPixels(rows);
		Texture2D cropped = DataConstants.cropTexture(source, 30, 10);
		Assert.Equal(4, cropped.width);
		Assert.Equal(120, cropped.height);
		Color[] kept = cropped.GetPixels();
		// The kept rows run from 20 to 139, which is the 120 rows of the cropped height.
		Assert.Equal(20, kept[0].r);
		Assert.Equal(139, kept[kept.Length - 1].r);
		Assert.Equal(new Color(1, 128 / 255f, 0, 1), DataConstants.convertToColor("#FF8000"));
		// Two extra hex digits after the colour set alpha: dd gives 221/255.
		Assert.Equal(new Color(0, 1, 0, 221 / 255f), DataConstants.convertToColor("#00FF00" + "dd"));
	}

	[Fact]
	public void PoolReusesInactiveObjectsAndGrowsOnlyWhenAllowed() {
		Open("Empty");
		GameObject coin = Driver.Prefab("coin");
		GameObject host = new GameObject("pooler");
		// The host stays inactive while the pool list is assigned; once active it holds 3
		// children, the 2 fixed items and the 1 grow item.
		host.SetActive(false);
		ObjectPooler pooler = host.AddComponent<ObjectPooler>();
		pooler.itemsToPool = new List<ObjectPooler.ObjectPoolItem> {
			new ObjectPooler.ObjectPoolItem { tag = "fixed", objectToPool = coin, amountToPool = 2 },
			new ObjectPooler.ObjectPoolItem { tag = "grow", objectToPool = coin, amountToPool = 1, shouldExpand = true }
		};
		host.SetActive(true);
		Assert.Equal(3, host.transform.childCount);

		GameObject first = pooler.GetPooledObjectSimple("fixed");
		Assert.False(first.activeSelf);
		// The simple getter hands out an inactive object without activating it, so asking again
		// returns the same one.
		Assert.Same(first, pooler.GetPooledObjectSimple("fixed"));
		Assert.Same(first, pooler.GetPooledObjectModified("fixed", new Vector3(1, 2, 0), Vector3.zero));
		Assert.True(first.activeSelf);
		Assert.Equal(new Vector3(1, 2, 0), first.transform.position);
		GameObject second = pooler.GetPooledObjectModified("fixed", Vector3.zero, Vector3.zero);
		Assert.NotSame(first, second);
		// Both fixed items are active and that entry cannot grow, so no object is returned.
		Assert.Null(pooler.GetPooledObjectSimple("fixed"));
		first.SetActive(false);
		Assert.Same(first, pooler.GetPooledObjectSimple("fixed"));

		GameObject grown = pooler.GetPooledObjectModified("grow", Vector3.zero, Vector3.zero);
		// The grow entry's only item is in use, so a new one is made, raising the child count to
		// 4.
		Assert.NotSame(grown, pooler.GetPooledObjectSimple("grow"));
		Assert.Equal(4, host.transform.childCount);
	}

	[Fact]
	public void BestScoreRisesOnlyWhenBeatenFailuresCountInARowAndCoinsAdd() {
		Open("GameUI");
		ManagerUIScore score = ManagerUIScore.instance;
		ManagerUIScore.continousFailed = 0;
		List<int> failed = new List<int>();
		foreach (int round in new[] { 5, 5, 3, 6, 2 }) {
			ManagerUIScore.currentScore = round;
			score.saveBestScoreToPref();
			failed.Add(ManagerUIScore.continousFailed);
		}
		// A tie does not beat the best: 5 sets it, the second 5 and the 3 count failures 1 and 2,
		// 6 resets the streak to 0, and 2 counts 1.
		Assert.Equal(new[] { 0, 1, 2, 0, 1 }, failed);
		Assert.Equal(6, DataPreferance.getBestScore(DataPreferance.getGameModeID()));
		Assert.Equal("6", score.textBestScore.text);

		DataPreferance.addToAvailableCoin(15);
		ManagerUIScore.currentCoin = 2;
		score.addToTotalCoinWithAnim(40, 0.2f);
		// The stored total is 15 + 40 at once and the round coins 2 + 40, while the label shows 55
		// only after the animation.
		Assert.Equal(55, DataPreferance.getAvailableTotalCoin());
		Assert.Equal(42, ManagerUIScore.currentCoin);
		Driver.Seconds(2);
		Assert.Equal("55", score.textTotalCoin.text);
	}

	static int Round(ManagerUIChallenges challenges, int score, int jump) {
		challenges.GameStartResettle();
		ManagerUIScore.currentScore = score;
		ManagerUIScore.currentJump = jump;
		challenges.GameOverResettle();
		return challenges.getCurrentChallengeNumber();
	}

	[Fact]
	public void ChallengeAdvancesOnlyWhenTheRoundMeetsItsTarget() {
		Open("GameUI");
		ManagerUIChallenges challenges = Get<ManagerUIChallenges>("ManagerUI");
		// Challenge 1 is not met by a score of 9 with 2 jumps but is met by 3 jumps with no score.
		Assert.Equal(1, Round(challenges, 9, 2));
		Assert.Equal(2, Round(challenges, 0, 3));
		Assert.Equal(2, Round(challenges, 4, 9));
		Assert.Equal(3, Round(challenges, 5, 0));

		PlayerPrefs.SetInt("challenge_current", 3);
		// Writes earlier rounds' scores, which affect the progress the challenge 4 title shows.
		foreach (int earlier in new[] { 9, 4, 3, 2 }) DataPreferance.setToLastScoreDNA(earlier);
		Assert.Equal(4, Round(challenges, 5, 0));
		challenges.ShowOrHideChallengeMain(true, true, false, 0);
		Assert.Equal("CHALLENGE 4  14/15", challenges.textChallengeTitle.text);
		Assert.Equal(5, Round(challenges, 6, 0));
		challenges.ShowOrHideChallengeMain(true, true, false, 0);
		Assert.Equal("WON! NEXT CHALLENGE 5", challenges.textChallengeTitle.text);

		PlayerPrefs.SetInt("challenge_current", 9);
		Assert.Equal(10, Round(challenges, 25, 0));
		Assert.True(challenges.isChallengeCompletelyWin());
		// At challenge 10 the game is fully won and a further round leaves the stored challenge at
		// 10.
		Assert.Equal(10, Round(challenges, 99, 0));
		Assert.Equal(10, PlayerPrefs.GetInt("challenge_current"));
	}

	[Fact]
	public void LotterySpendsThePriceAndUnlocksOnlyALockedCharacter() {
		Open("GameUI");
		ManagerUICrtrLottery lottery = Get<ManagerUICrtrLottery>("ManagerUI");
		int count = Get<ManagerUICrtrSelection>("ManagerUI").getAllCharactersCount();
		for (int i = 0; i < count; i++) DataPreferance.setIsCrtrUnlocked(i, i != 2 && i != 5);
		DataPreferance.addToAvailableCoin(199);
		lottery.hideShowCharacterWinPanel(true);
		Assert.False(lottery.panelCharecterWin.activeSelf);
		// 199 coins are not enough: the panel stays hidden and nothing is spent.
		Assert.Equal(199, DataPreferance.getAvailableTotalCoin());

		DataPreferance.addToAvailableCoin(451);
		List<int> won = new List<int>();
		for (int round = 0; round < 2; round++) {
			lottery.hideShowCharacterWinPanel(true);
			Assert.True(lottery.panelCharecterWin.activeSelf);
			Driver.Click("btnPlayWonCrtr");
			won.Add(DataPreferance.getCurrentCrtrId());
			Assert.True(DataPreferance.getIsCrtrUnlocked(won[round]));
		}
		won.Sort();
		Assert.Equal(new[] { 2, 5 }, won);
		// 650 coins less two plays leaves 250, so each play cost 200, and the two wins are the
		// only locked characters 2 and 5.
		Assert.Equal(250, DataPreferance.getAvailableTotalCoin());
		Assert.False(lottery.isUnlockedCharacterAvailable());
		lottery.hideShowCharacterWinPanel(true);
		// With no locked character left the panel stays hidden and no coins are taken.
		Assert.Equal(250, DataPreferance.getAvailableTotalCoin());
		Assert.False(lottery.panelCharecterWin.activeSelf);
	}
}
