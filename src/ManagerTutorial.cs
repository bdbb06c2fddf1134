using System.Collections;
using UnityEngine;

/// <summary>
/// Places and shows the hint objects: the long-press hand and the attention marks.
/// </summary>
public class ManagerTutorial : MonoBehaviour {
	public static ManagerTutorial instance;

	public enum AttentionType { AttenFlat }

	public GameObject tutLongPress;
	// One hint object per AttentionType, in the enum's order.
	public GameObject[] tutAttentions;

	void Awake () {
		if (!instance) instance = this;
	}

	public void ShowTutorialForLongPress (Vector3 position, Vector3 scale) {
		placeAndShow (tutLongPress, position, scale);
	}

	public void HideTutorialForLongPress () {
		tutLongPress.SetActive (false);
	}

	/// <summary>
	/// Shows the attention hint for the given seconds, then hides it.
	/// </summary>
	public void ShowTutorialForAttention (AttentionType type, float seconds, Vector3 position, Vector3 scale) {
		GameObject hint = tutAttentions[(int)type];
		placeAndShow (hint, position, scale);
		StartCoroutine (RoutineHideAfter (hint, seconds));
	}

	void placeAndShow (GameObject hint, Vector3 position, Vector3 scale) {
		hint.transform.localPosition = position;
		hint.transform.localScale = scale;
		hint.SetActive (true);
	}

	IEnumerator RoutineHideAfter (GameObject hint, float seconds) {
		yield return new WaitForSeconds (seconds);
		hint.SetActive (false);
	}
}
