using UnityEngine;

/// <summary>
/// The GamePlay3 player. Shares where it stands and its touch state with the platforms and offers.
/// </summary>
public class ManagerPlayerJump : MonoBehaviour {
	public static Vector3 playerPosition;
	public static bool isTouchHolded;
	public static bool rearrangeComplete;

	void Update () {
		playerPosition = transform.position;
	}
}
