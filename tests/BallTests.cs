/*
 * Opens the GamePlay1 scene and drives it through Driver steps, presses and drags, checking the
 * ball's travel and spin, steering, a coin pickup before the fatal obstacle, the rewarded revive
 * that removes colliders ahead, and a mode change that reloads the scene. Assertions read the
 * managers' static instance fields and the values saved in DataPreferance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BallTests : World {
	[Fact]
	public void BallRollsSpinsAndTurns() {
		Open("GamePlay1");
		ManagerPlayerJet ball = ManagerPlayerJet.instance;
		float z = ball.transform.position.z;
		// Fifteen steps are expected to carry the ball 5 units along z and turn the inner ball's x
		// angle to 16 * 200 / 30 = 106.67 degrees.
		Driver.Step(15);
		Assert.Equal(z + 5, ball.transform.position.z, 2);
		Assert.Equal(16 * 200 / 30f, ball.innerBall.transform.localEulerAngles.x, 1);
		// Mouse X with no finger down: 30 px for one frame, 120 degrees a second.
		Driver.Drag(30);
		Driver.Step();
		Assert.Equal(120, ball.transform.localEulerAngles.z, 1);
		// One finger moving 30 px: 0.42 degrees a pixel.
		Driver.Press();
		Driver.Step();
		Driver.Drag(30);
		Driver.Step();
		// The finger adds 30 * 0.42 = 12.6 degrees to the 120 turned by the mouse drag, giving
		// 132.6.
		Assert.Equal(132.6f, ball.transform.localEulerAngles.z, 1);
	}

	[Fact]
	public void CoinIsTakenThenObstacleEndsRun() {
		Open("GamePlay1");
		GameObject coin = Driver.Find("coin");
		// After 1.6 seconds the coin is taken and the ball is still alive; two more seconds bring
		// it to the obstacle.
		Driver.Seconds(1.6f);
		Assert.False(coin.activeSelf);
		Assert.True(ManagerPlayerJet.instance);
		Assert.Equal(1, DataPreferance.getAvailableTotalCoin());
		Assert.Equal("1", ManagerUIScore.instance.textTotalCoin.text);
		Driver.Seconds(2);
		Assert.False(ManagerPlayerJet.instance);
		Assert.True(ManagerUI.instance.panelGameOver.activeSelf);
	}

	[Fact]
	public void RewardedReviveClearsAheadOnBothRaysButNotThePlayer() {
		Open("GamePlay1");
		GameObject ball = ManagerPlayerJet.instance.gameObject;
		// Boxes 10 units ahead at heights 0.4, 0.7 and 1.5: only the two lower ones are expected
		// gone after the revive.
		GameObject low = Box(0.4f, 10), high = Box(0.7f, 10), above = Box(1.5f, 10), far = Driver.Find("obstacle");
		// From behind the ball, so both rays cross the player's own collider.
		ManagerPlayerJump.playerPosition = ball.transform.position - Vector3.forward * 2;
		ManagerUI.instance.GetComponent<ManagerUIOffers>().rewardedRevive();
		Assert.False(low.activeSelf);
		Assert.False(high.activeSelf);
		Assert.True(above.activeSelf);
		Assert.True(far.activeSelf);
		Assert.True(ball.activeSelf);
	}

	static GameObject Box(float y, float z) {
		var box = new GameObject("box").AddComponent<BoxCollider>();
		box.transform.position = new Vector3(0, y, z);
		box.transform.localScale = Vector3.one * 0.1f;
		return box.gameObject;
	}

	[Fact]
	public void ChangeGameModeReloadsAndWrapsModeUnlessReloading() {
		Open("GamePlay1");
		DataPreferance.setGameModeIDDirect(4);
		ManagerPlayerJet old = ManagerPlayerJet.instance;
		ManagerUI.instance.changeGameMode(1);
		ManagerPlayerJet ball = ManagerPlayerJet.instance;
		Assert.False(old);
		Assert.True(ball);
		Assert.True(SceneManager.GetSceneByName("GamePlay1").isLoaded);
		Assert.Equal(1, DataPreferance.getGameModeID());
		// Replay holds the reload flag, so a mode change right after it does nothing.
		ManagerUI.instance.playAgainByReset();
		ManagerUI.instance.changeGameMode(1);
		Assert.Same(ball, ManagerPlayerJet.instance);
		Assert.Equal(1, DataPreferance.getGameModeID());
	}
}
