/*
 * Drives up to four independent ping-pong tweens on its own GameObject: position, scale, rotation,
 * and the alpha of an Image, SpriteRenderer or Text. Each tween runs as a coroutine, started
 * either by OnEnable for the tweens enabled in the Inspector or by the matching do method, which
 * writes the public fields first. After the start delay, a coroutine reads its ease types once,
 * but it reads durations, targets and loop flags every frame, so changing those fields alters a
 * running tween. Each cycle eases from the start value to the target over one duration, then back
 * over another, and repeats while looping.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FineTween : MonoBehaviour {
	#region MoveVariables
	[Header ("MOVE")]
	public bool isMoveEnable;
	public float moveDuration = 2f;
	/// <summary>
	/// A zero vector means the move starts from the object's current position instead.
	/// </summary>
	public Vector3 moveFrom = Vector3.zero;
	public Vector3 moveTo = Vector3.zero;
	public float moveStartDelay;
	public Util_Easing.Ease moveInType;
	public bool isMoveLoop = true;
	public Util_Easing.Ease moveOutType;
	#endregion

	#region ScaleVariables
	[Header ("SCALE")]
	public bool isScaleEnable;
	public float scaleDuration = 0.5f;
	/// <summary>
	/// A zero vector means the scale tween starts from the current local scale instead.
	/// </summary>
	public Vector3 scaleFrom = Vector3.zero;
	public Vector3 scaleTo = Vector3.zero;
	public float scaleStartDelay;
	public Util_Easing.Ease scaleInType;
	public bool isScaleLoop = true;
	public Util_Easing.Ease scaleOutType;

	#endregion

	#region RotationVariables
	[Header ("ROTATION")]
	public bool isRotationEnable;
	public float rotationDuration = 2f;
	/// <summary>
	/// In ping-pong mode these are target Euler angles; in normal-loop mode they act as a spin
	/// rate, scaled by rotationDuration.
	/// </summary>
	public Vector3 rotateTo = Vector3.zero;
	public float rotationStartDelay;
	public Util_Easing.Ease rotateInType;
	public bool isRotationLoopReverse = true;
	/// <summary>
	/// When set, rotation spins continuously through Transform.Rotate and ignores both ease types
	/// and the reverse flag.
	/// </summary>
	public bool isRotationLoopNormal;
	public Util_Easing.Ease rotateOutType;
	#endregion

	#region OpacityVariables

	/// <summary>
	/// Selects which component on this GameObject RoutineOpacity reads its color from and writes it
	/// back to.
	/// </summary>
	public enum objType { Image, Sprite, Text }

	[Header ("OPACITY")]
	public bool isOpacityEnable;
	public float opacityDuration = 0.5f;
	/// <summary>
	/// Target alpha; the start alpha is the component's alpha when the routine begins.
	/// </summary>
	[Range (0f, 1f)] public float opacityTo = 0.5f;
	public float opacityStartDelay;
	public objType objectType;
	public Util_Easing.Ease opacityInType;
	public bool isOpacityLoop = true;
	public Util_Easing.Ease opacityOutType;

	#endregion

	#region MonobehaviourMethods

	/// <summary>
	/// Starts a routine for each tween whose enable flag is set, using the current field values;
	/// every enable starts a fresh set.
	/// </summary>
	void OnEnable () {
		if (isMoveEnable)
			StartCoroutine (RoutineMove (null));

		if (isRotationEnable)
			StartCoroutine (RoutineRotation ());

		if (isScaleEnable)
			StartCoroutine (RoutineScale ());

		if (isOpacityEnable)
			StartCoroutine (RoutineOpacity ());
	}

	#endregion

	#region PublicMethods

	#region Move
	/// <summary>
	/// Re-enables move and starts another coroutine without stopping a running one, so two calls
	/// leave two routines writing the position.
	/// </summary>
	public void doMove (Vector3 _moveFrom, Vector3 _moveTo, float _duration, float _startDelay, Util_Easing.Ease _moveInType, bool _isLoop, Util_Easing.Ease _moveOutType = Util_Easing.Ease.EaseInOutSine, Action<GameObject> onComplete = null) {
		isMoveEnable = true;
		moveFrom = _moveFrom;
		moveTo = _moveTo;
		moveDuration = _duration;
		moveStartDelay = _startDelay;
		moveInType = _moveInType;
		moveOutType = _moveOutType;
		isMoveLoop = _isLoop;
		// The wrapper forwards the GameObject only when a callback was given; RoutineMove calls it
		// once its loop ends, which needs isMoveLoop false or isMoveEnable cleared.
		StartCoroutine (RoutineMove (theGameObject => {
			if (onComplete != null) {
				onComplete (theGameObject);
			}
		}));
	}

	#endregion

	#region Scale

	/// <summary>
	/// Writes every scale setting before starting the routine, because RoutineScale reads them only
	/// after its start delay; a scale routine that is already running keeps going alongside the new
	/// one.
	/// </summary>
	public void doScale (Vector3 _scaleFrom, Vector3 _scaleTo, float _duration, float _startDelay, Util_Easing.Ease _scaleInType, bool _isLoop, Util_Easing.Ease _scaleOutType = Util_Easing.Ease.EaseInOutSine) {
		scaleFrom = _scaleFrom;
		scaleTo = _scaleTo;
		scaleDuration = _duration;
		scaleStartDelay = _startDelay;
		scaleInType = _scaleInType;
		scaleOutType = _scaleOutType;
		isScaleLoop = _isLoop;
		isScaleEnable = true;
		StartCoroutine (RoutineScale ());
	}

	#endregion

	#region Rotation

	/// <summary>
	/// Passing _isLoopNormal true turns _rotateTo into a spin rate; with both loop flags false, the
	/// rotation plays one way and stops.
	/// </summary>
	public void doRotation (Vector3 _rotateTo, float _duration, float _startDelay, Util_Easing.Ease _rotateInType, bool _isLoopNormal, bool _isLoopReverse, Util_Easing.Ease _rotateOutType) {
		isRotationEnable = true;
		rotateTo = _rotateTo;
		rotationDuration = _duration;
		rotationStartDelay = _startDelay;
		rotateInType = _rotateInType;
		rotateOutType = _rotateOutType;
		isRotationLoopNormal = _isLoopNormal;
		isRotationLoopReverse = _isLoopReverse;
		StartCoroutine (RoutineRotation ());
	}

	#endregion

	#region Opacity

	/// <summary>
	/// Sets the fields RoutineOpacity reads; an opacity routine that is already running continues
	/// alongside the new one.
	/// </summary>
	public void doOpacity (float _opacityTo, float _duration, float _startDelay, Util_Easing.Ease _opacityInType, bool _isLoop, Util_Easing.Ease _opacityOutType) {
		isOpacityEnable = true;
		opacityTo = _opacityTo;
		opacityDuration = _duration;
		opacityStartDelay = _startDelay;
		opacityInType = _opacityInType;
		opacityOutType = _opacityOutType;
		isOpacityLoop = _isLoop;
		StartCoroutine (RoutineOpacity ());

	}
	#endregion

	#endregion

	#region PrivateMethods

	#region Move

	/// <summary>
	/// Eases position out to moveTo and back, then reports the GameObject to onMoveComplete after
	/// the loop exits.
	/// </summary>
	System.Collections.IEnumerator RoutineMove (Action<GameObject> onMoveComplete) {
		yield return new WaitForSeconds (moveStartDelay);
		Util_Easing.Function funcIn = Util_Easing.GetEasingFunction (moveInType);
		Util_Easing.Function funcOut = Util_Easing.GetEasingFunction (moveOutType);

		Vector3 startPos = transform.position;

		// UI position
		RectTransform myRectTransform = GetComponent<RectTransform> ();
		// On UI objects the anchored position replaces the world position as the start, and the
		// tween writes the anchored position.
		if (myRectTransform != null) {
			startPos = myRectTransform.anchoredPosition;
		}

		// Applied after the RectTransform check, so a non-zero moveFrom is used as an anchored
		// position on UI objects and as a world position otherwise.
		if (moveFrom != Vector3.zero) {
			startPos = moveFrom;
		}

		float elapsed = 0;
		bool firstHalf = true;
		float percentComplete = 0;

		for (; ; ) {
			// With moveDuration 2 and frames of 0.5 s, elapsed runs 0.5, 1.0, 1.5 with
			// percentComplete 0.25, 0.5, 0.75 in the outward phase; at 2.0 the first condition
			// fails and the return phase begins.
			elapsed += Time.deltaTime;
			percentComplete = elapsed / moveDuration;
			if (elapsed < (moveDuration) && firstHalf) {
				firstHalf = true;
				float newPosX = funcIn (startPos.x, moveTo.x, percentComplete);
				float newPosY = funcIn (startPos.y, moveTo.y, percentComplete);
				float newPosZ = funcIn (startPos.z, moveTo.z, percentComplete);
				if (myRectTransform != null) {
					myRectTransform.anchoredPosition = new Vector2 (newPosX, newPosY);
				} else {
					transform.position = new Vector3 (newPosX, newPosY, newPosZ);
				}
			} else {
				// Entering the return phase restarts the clock, so this frame eases at percent 0
				// from moveTo toward startPos.
				if (firstHalf) {
					firstHalf = false;
					elapsed = 0;
					percentComplete = 0;
				}
				float newPosX = funcOut (moveTo.x, startPos.x, percentComplete);
				float newPosY = funcOut (moveTo.y, startPos.y, percentComplete);
				float newPosZ = funcOut (moveTo.z, startPos.z, percentComplete);
				if (myRectTransform != null) {
					myRectTransform.anchoredPosition = new Vector2 (newPosX, newPosY);
				} else {
					transform.position = new Vector3 (newPosX, newPosY, newPosZ);
				}

				// percentComplete was computed before this reset, so the last return frame can
				// pass a value above 1, such as 1.25 for elapsed 2.5 over a duration of 2.
				if (elapsed > (moveDuration)) {
					firstHalf = true;
					elapsed = 0;
				}
			}

			yield return 0;

			// firstHalf turns false on the frame the return phase begins, so a non-looping move
			// stops right after that frame and plays only the outward half.
			if (!isMoveLoop && !firstHalf) {
				break;
			}

			// Clearing isMoveEnable ends the routine on the next frame without restoring the start
			// position, and the callback still runs.
			if (!isMoveEnable) {
				break;
			}
		}

		if (onMoveComplete != null) {
			onMoveComplete (gameObject);
		}
	}

	#endregion

	#region Scale
	/// <summary>
	/// Uses the same two-phase loop as RoutineMove, applied to localScale, with no completion
	/// callback.
	/// </summary>
	System.Collections.IEnumerator RoutineScale () {
		yield return new WaitForSeconds (scaleStartDelay);
		Util_Easing.Function funcIn = Util_Easing.GetEasingFunction (scaleInType);
		Util_Easing.Function funcOut = Util_Easing.GetEasingFunction (scaleOutType);

		// The start is the local scale when the delay ends, unless scaleFrom is non-zero.
		Vector3 startScale = transform.localScale;
		if (scaleFrom != Vector3.zero) {
			startScale = scaleFrom;
		}

		float elapsed = 0;
		bool firstHalf = true;
		float percentComplete = 0;

		for (; ; ) {

			elapsed += Time.deltaTime;
			percentComplete = elapsed / scaleDuration;
			if (elapsed < (scaleDuration) && firstHalf) {
				firstHalf = true;
				float newScaleX = funcIn (startScale.x, scaleTo.x, percentComplete);
				float newScaleY = funcIn (startScale.y, scaleTo.y, percentComplete);
				float newScaleZ = funcIn (startScale.z, scaleTo.z, percentComplete);
				transform.localScale = new Vector3 (newScaleX, newScaleY, newScaleZ);
			} else {

				if (firstHalf) {
					firstHalf = false;
					elapsed = 0;
					percentComplete = 0;
				}
				float newScaleX = funcOut (scaleTo.x, startScale.x, percentComplete);
				float newScaleY = funcOut (scaleTo.y, startScale.y, percentComplete);
				float newScaleZ = funcOut (scaleTo.z, startScale.z, percentComplete);
				transform.localScale = new Vector3 (newScaleX, newScaleY, newScaleZ);
				if (elapsed > (scaleDuration)) {
					firstHalf = true;
					elapsed = 0;
				}
			}

			yield return 0;

			// Without isScaleLoop, the routine ends after the outward half; clearing isScaleEnable
			// ends it at any point.
			if (!isScaleLoop && !firstHalf) {
				break;
			}

			if (!isScaleEnable) {
				break;
			}
		}
	}

	#endregion

	#region Rotation

	/// <summary>
	/// Either spins continuously or ping-pongs Euler angles, chosen each frame by
	/// isRotationLoopNormal.
	/// </summary>
	System.Collections.IEnumerator RoutineRotation () {
		yield return new WaitForSeconds (rotationStartDelay);
		Util_Easing.Function funcIn = Util_Easing.GetEasingFunction (rotateInType);
		Util_Easing.Function funcOut = Util_Easing.GetEasingFunction (rotateOutType);
		Vector3 startRotation = transform.rotation.eulerAngles;
		float elapsed = 0;
		bool firstHalf = true;
		float percentComplete = 0;

		for (; ; ) {

			elapsed += Time.deltaTime;
			percentComplete = elapsed / rotationDuration;
			if (isRotationLoopNormal) {
				// Example: rotateTo.z 90 with rotationDuration 2 turns each frame by deltaTime
				// times 2 times 90, which is 180 degrees per second around z.
				float newRotX = Time.deltaTime * (rotationDuration) * rotateTo.x;
				float newRotY = Time.deltaTime * (rotationDuration) * rotateTo.y;
				float newRotZ = Time.deltaTime * (rotationDuration) * rotateTo.z;
				transform.Rotate (newRotX, newRotY, newRotZ);
			} else {
				if (elapsed < (rotationDuration) && firstHalf) {
					firstHalf = true;
					// The start rotation's Euler angles, written back as Euler angles.
					float newRotX = funcIn (startRotation.x, rotateTo.x, percentComplete);
					float newRotY = funcIn (startRotation.y, rotateTo.y, percentComplete);
					float newRotZ = funcIn (startRotation.z, rotateTo.z, percentComplete);
					transform.localEulerAngles = new Vector3 (newRotX, newRotY, newRotZ);
				} else {

					if (firstHalf) {
						firstHalf = false;
						elapsed = 0;
						percentComplete = 0;
					}
					float newRotX = funcOut (rotateTo.x, startRotation.x, percentComplete);
					float newRotY = funcOut (rotateTo.y, startRotation.y, percentComplete);
					float newRotZ = funcOut (rotateTo.z, startRotation.z, percentComplete);
					transform.localEulerAngles = new Vector3 (newRotX, newRotY, newRotZ);

					if (elapsed > (rotationDuration)) {
						firstHalf = true;
						elapsed = 0;
					}
				}
			}
			yield return 0;
			// There is no enable check here; the routine ends only when both loop flags are false
			// and the return phase has begun.
			if (!isRotationLoopNormal && !isRotationLoopReverse && !firstHalf) {
				break;
			}
		}
	}

	#endregion

	#region Opacity

	/// <summary>
	/// Tweens alpha only; red, green and blue stay as read from the component when the delay ends.
	/// </summary>
	System.Collections.IEnumerator RoutineOpacity () {
		yield return new WaitForSeconds (opacityStartDelay);
		Util_Easing.Function funcIn = Util_Easing.GetEasingFunction (opacityInType);
		Util_Easing.Function funcOut = Util_Easing.GetEasingFunction (opacityOutType);

		Image theImage = null;
		SpriteRenderer theSRenderer = null;
		Text theText = null;

		Color primColor = Color.white;
		// Only the reference that matches objectType is fetched, and the same branch picks it
		// again on every write.
		if (objectType == objType.Image) {
			theImage = GetComponent<Image> ();
			primColor = theImage.color;
		} else if (objectType == objType.Sprite) {
			theSRenderer = GetComponent<SpriteRenderer> ();
			primColor = theSRenderer.color;
		} else if (objectType == objType.Text) {
			theText = GetComponent<Text> ();
			primColor = theText.color;
		}
		float startOpacity = primColor.a;
		float elapsed = 0;
		bool firstHalf = true;
		float percentComplete = 0;

		for (; ; ) {
			elapsed += Time.deltaTime;
			percentComplete = elapsed / opacityDuration;
			if (elapsed < (opacityDuration) && firstHalf) {
				firstHalf = true;
				primColor.a = funcIn (startOpacity, opacityTo, percentComplete);
				if (objectType == objType.Image) {
					theImage.color = primColor;
				} else if (objectType == objType.Sprite) {
					theSRenderer.color = primColor;
				} else if (objectType == objType.Text) {
					theText.color = primColor;
				}
			} else {
				if (firstHalf) {
					firstHalf = false;
					elapsed = 0;
					percentComplete = 0;
				}
				primColor.a = funcOut (opacityTo, startOpacity, percentComplete);
				if (objectType == objType.Image) {
					theImage.color = primColor;
				} else if (objectType == objType.Sprite) {
					theSRenderer.color = primColor;
				} else if (objectType == objType.Text) {
					theText.color = primColor;
				}

				if (elapsed > (opacityDuration)) {
					firstHalf = true;
					elapsed = 0;
				}
			}

			yield return 0;

			// Without isOpacityLoop, the fade plays outward and stops; isOpacityEnable is never
			// read here.
			if (!isOpacityLoop && !firstHalf) {
				break;
			}
		}
	}
	#endregion

	#endregion
}
