/*
 * Runs FineTween components on a new object in the Empty scene and steps simulated frames. Move,
 * scale, opacity and rotation tweens must reach their targets, loop back, or stop when disabled.
 * Each test waits at least the tween's duration, often twice it, before reading the transform or
 * sprite.
 */
using UnityEngine;
using Xunit;

public class FineTweenTests : World {
	static FineTween Tween() {
		// Each test gets its own tween object after the Empty scene opens.
		Open("Empty");
		return new GameObject("tween").AddComponent<FineTween>();
	}

	[Fact]
	public void MoveWithoutLoopEndsAtTargetAndCompletes() {
		FineTween tween = Tween();
		// Under a moved parent, the start and the target are world positions.
		tween.transform.SetParent(new GameObject("parent").transform);
		tween.transform.parent.position = new Vector3(10, 0, 0);
		GameObject done = null;
		tween.doMove(Vector3.zero, new Vector3(4, 2, 0), 0.5f, 0f, Util_Easing.Ease.EaseOutSine, false, Util_Easing.Ease.EaseInOutSine, go => done = go);
		Driver.Step();
		// One frame in, x has only just left 10, the world x the object has from its parent, and
		// is heading toward 4.
		Assert.InRange(tween.transform.position.x, 9f, 10f);
		Driver.Seconds(1f);
		Assert.Equal(new Vector3(4, 2, 0), tween.transform.position);
		// A full second, twice the 0.5 s duration, gives an exact end, and the callback receives
		// the tween's own GameObject.
		Assert.Same(tween.gameObject, done);
	}

	[Fact]
	public void LoopingMoveComesBackAndStopsWhenDisabled() {
		FineTween tween = Tween();
		tween.transform.localPosition = new Vector3(1, 0, 0);
		tween.doMove(Vector3.zero, new Vector3(5, 0, 0), 0.5f, 0f, Util_Easing.Ease.EaseOutSine, true, Util_Easing.Ease.EaseOutSine, null);
		Driver.Seconds(0.5f);
		Assert.True(tween.transform.localPosition.x > 4.5f);
		Driver.Seconds(0.5f);
		// With looping on, the object goes out to near 5 in the first 0.5 s, then comes back below
		// 1.5 in the next 0.5 s.
		Assert.True(tween.transform.localPosition.x < 1.5f);
		tween.isMoveEnable = false;
		// Two frames let the cleared isMoveEnable take hold, and after that a further 0.3 s must
		// leave x unchanged.
		Driver.Step(2);
		float x = tween.transform.localPosition.x;
		Driver.Seconds(0.3f);
		Assert.Equal(x, tween.transform.localPosition.x);
	}

	[Fact]
	public void ScaleAndOpacityReachTheirTargets() {
		FineTween tween = Tween();
		SpriteRenderer sprite = tween.gameObject.AddComponent<SpriteRenderer>();
		// With objectType set to Sprite, opacity is applied to the SpriteRenderer's colour alpha,
		// which is compared to three decimals.
		tween.objectType = FineTween.objType.Sprite;
		tween.doScale(Vector3.one, new Vector3(2, 3, 1), 0.3f, 0f, Util_Easing.Ease.EaseOutSine, false, Util_Easing.Ease.EaseOutSine);
		tween.doOpacity(0.2f, 0.3f, 0f, Util_Easing.Ease.EaseOutSine, false, Util_Easing.Ease.EaseOutSine);
		Driver.Seconds(0.6f);
		Assert.Equal(new Vector3(2, 3, 1), tween.transform.localScale);
		Assert.Equal(0.2f, sprite.color.a, 3);
	}

	[Fact]
	public void RotationStartsAndReturnsAtItsStartAngle() {
		FineTween tween = Tween();
		tween.transform.localEulerAngles = new Vector3(0, 0, 90);
		tween.doRotation(new Vector3(0, 0, 180), 0.5f, 0f, Util_Easing.Ease.EaseOutSine, false, true, Util_Easing.Ease.EaseOutSine);
		Driver.Step();
		Assert.InRange(tween.transform.localEulerAngles.z, 90f, 110f);
		Driver.Seconds(0.5f);
		Assert.InRange(tween.transform.localEulerAngles.z, 170f, 180.5f);
		Driver.Seconds(0.5f);
		// The true flag before the last ease sends the rotation back: it goes from 90 toward 180
		// in 0.5 s, then returns near 90.
		Assert.InRange(tween.transform.localEulerAngles.z, 89.5f, 100f);
	}
}
