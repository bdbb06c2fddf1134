using UnityEngine;

/// <summary>
/// The GamePlay3 player. Stands on the launcher of the head platform, jumps forward along x on
/// release, farther the longer the press was held, and scores on landing on the next platform.
/// Shares where it stands and its touch state with the platforms and offers.
/// </summary>
public class ManagerPlayerJump : MonoBehaviour {
	public static Vector3 playerPosition;
	public static bool isTouchHolded;
	public static bool rearrangeComplete;

	public SpawnObjectL3 spawner;
	public ManagerGameCam gameCam;
	// Holds the character's look: its prefab copy, or its image on the SpriteRenderer.
	public Transform look;

	// Above the launcher's top, where the player stands.
	float standHeight = 0.5f;
	// Distance per second held; a hold counts up to maxHold, when the launcher is fully down.
	float jumpPerSecond = 8f;
	float maxHold = 1f;
	float flightTime = 0.6f;
	float gravity = 30f;
	// Below this the fall ends the round.
	float fallLimit = -3f;

	Transform standOn;
	float holdStart;
	bool isFlying;
	bool isDead;
	Vector3 velocity;

	void Awake () {
		ManagerUI.afterGameStart += onRoundStart;
		ManagerUserInput.tapHappenByUser += onPress;
		ManagerUserInput.swipeHappenByUser += onRelease;
		ManagerUICrtrSelection.CrtrChangedHappend += showCharacter;
	}

	void OnDestroy () {
		ManagerUI.afterGameStart -= onRoundStart;
		ManagerUserInput.tapHappenByUser -= onPress;
		ManagerUserInput.swipeHappenByUser -= onRelease;
		ManagerUICrtrSelection.CrtrChangedHappend -= showCharacter;
	}

	void Start () {
		showCharacter ();
		onRoundStart ();
	}

	/// <summary>
	/// Back on the launcher of the first platform, ready to jump.
	/// </summary>
	void onRoundStart () {
		isFlying = false;
		isDead = false;
		isTouchHolded = false;
		rearrangeComplete = true;
		standOn = spawner.getStumpsQueueOf (0);
		if (standOn) transform.position = new Vector3 (standOn.position.x, transform.position.y, 0);
	}

	void showCharacter () {
		foreach (Transform child in look) {
			Destroy (child.gameObject);
		}
		int id = DataPreferance.getCurrentCrtrId ();
		SpriteRenderer image = look.GetComponent<SpriteRenderer> ();
		image.enabled = !ManagerUI.instance.isAvaterMeshType ();
		if (image.enabled) {
			image.sprite = ManagerUI.instance.getCurrentCrtrImage (id);
		} else {
			GameObject crtr = Instantiate (ManagerUI.instance.getCurrentCrtrPFab (id), look);
			crtr.transform.localPosition = Vector3.zero;
		}
	}

	void onPress (Vector2 pressPos) {
		// No press counts in the air, before the platforms settle or while the launcher rises.
		if (DataPreferance.currentGameState != DataPreferance.GameState.Running || isFlying || isDead
			|| !rearrangeComplete || !DataPreferance.playerGravityEnabled || SpawnObjectL3.isPushUpRunning) return;
		isTouchHolded = true;
		holdStart = Time.time;
		ManagerTutorial.instance.HideTutorialForLongPress ();
		spawner.cylinderShrink ();
	}

	/// <summary>
	/// Held time is measured in game time; the event's milliseconds come from a wall clock.
	/// </summary>
	void onRelease (Vector2 pressPos, Vector2 releasePos, float heldMs) {
		if (!isTouchHolded) return;
		isTouchHolded = false;
		spawner.cylinderShrinkRelease ();
		float distance = Mathf.Min (Time.time - holdStart, maxHold) * jumpPerSecond;
		// Aimed to come down to the next launcher's height after flightTime, distance ahead.
		Transform next = spawner.getStumpsQueueOf (1);
		float rise = next ? topOf (next) - transform.position.y : 0;
		velocity = new Vector3 (distance / flightTime, rise / flightTime + gravity * flightTime / 2, 0);
		isFlying = true;
		standOn = null;
		ManagerUIScore.currentJump++;
	}

	/// <summary>
	/// Late, so a launcher moved by this frame's routines is already in place.
	/// </summary>
	void LateUpdate () {
		if (!standOn && !isFlying && !isDead) standOn = spawner.getStumpsQueueOf (0);
		if (isFlying) {
			float lastY = transform.position.y;
			Vector3 fall = DataPreferance.playerGravityEnabled ? Vector3.down * gravity * Time.deltaTime : Vector3.zero;
			// Half this frame's fall is added first, so the arc does not depend on the frame rate.
			transform.position += (velocity + fall / 2) * Time.deltaTime;
			velocity += fall;
			if (velocity.y < 0) checkLanding (lastY);
		} else if (standOn) {
			// Rides the launcher as it sinks, springs back or is pushed up.
			transform.position = new Vector3 (transform.position.x, topOf (standOn), 0);
		}
		playerPosition = transform.position;
	}

	float topOf (Transform platform) {
		return platform.Find ("Shooter").position.y + standHeight;
	}

	bool isOver (Transform platform) {
		return platform && Mathf.Abs (transform.position.x - platform.position.x) <= platform.localScale.x / 2;
	}

	void checkLanding (float lastY) {
		Transform head = spawner.getStumpsQueueOf (0);
		Transform next = spawner.getStumpsQueueOf (1);
		// Lands only on the frame it comes down to a top, so a player already below one falls on.
		Transform platform = isOver (next) ? next : isOver (head) ? head : null;
		if (platform && lastY > topOf (platform) + 0.01f && transform.position.y <= topOf (platform) + 0.01f) {
			land (platform);
		} else if (transform.position.y < fallLimit) {
			isFlying = false;
			isDead = true;
			ManagerUI.instance.onPlayerDie ();
		}
	}

	void land (Transform platform) {
		isFlying = false;
		standOn = platform;
		// Settles on the launcher, in the platform's middle.
		transform.position = new Vector3 (platform.position.x, topOf (platform), 0);
		playerPosition = transform.position;
		if (platform == spawner.getStumpsQueueOf (0)) return;
		ManagerUIScore.instance.addToScore (1);
		ManagerUIScore.currentDistance = Mathf.RoundToInt (transform.position.x);
		gameCam.moveCameraToHere (transform.position, 0.5f);
		rearrangeComplete = false;
		spawner.checkPositionAndRecycle ();
	}

	void OnTriggerEnter (Collider coll) {
		if (coll.CompareTag ("tag_coin")) {
			coll.gameObject.SetActive (false);
			ManagerUIScore.instance.addToTotalCoinWithAnim (1, 0, false);
		}
	}
}
