/*
 * Runs a two-sided board game on 37 fixed points. Every point always holds one GameObject: a
 * visible piece of side 1, a visible piece of side 2, or a hidden empty slot. A move swaps a piece
 * with an empty slot, and MovePieceCoroutine animates the swap. Objects are found by a name built
 * from their position, so each slide renames its object at the start to keep lookups right. Clicks
 * go through OnMyPieceClicked, which checks steps against chalDic and jumps against eatDic and may
 * keep the turn for a further jump on a countdown, while in Single mode LateUpdate starts
 * DoAutoChalByComputer for side 2 and the static isMovePrecessing flag keeps clicks and the
 * computer from overlapping.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GMSholoGoti : MonoBehaviour {
	bool IS_IN_DEBUG_MODE = false;

	/// <summary>
	/// Single hands side 2 to the computer and blocks clicks on its pieces; any other mode lets
	/// side 2 be clicked on its turn.
	/// </summary>
	public enum playerMode  {
		Single,
		Dual,
		Online
	}
	/// <summary>
	/// Set by the first Awake; a later copy destroys its own GameObject.
	/// </summary>
	public static GMSholoGoti instance = null;

	/// <summary>
	/// Holds one child per board point, named by getNameByPosition; getObjectByPosition searches
	/// only its direct children.
	/// </summary>
	public Transform ParentPieces;
	public Transform ParentLines;

	[Space(10)]
	public GameObject playerMain, pieceSelectedMark;
	public Sprite sPlayer1, sPlayer2;
	public Material material;

	SpriteRenderer spRenderer;
	/// <summary>
	/// Pulse rate of the selection mark: PingPong(Time.time * 3, 1) runs its alpha from 0 to 1 and
	/// back every 2/3 second.
	/// </summary>
	float speed = 3f;
	bool isShowSelectedMark;
	/// <summary>
	/// The piece chosen for the current turn. turnPlayerToNext treats non-null as an open player
	/// move and clears it when it passes the turn.
	/// </summary>
	GameObject selectedPiece;

	private void Awake() {
		if (instance) {
			Destroy(this.gameObject);
		}
		else {
			instance = this;
		}
		componentGameUI = this.GetComponent<GMSholoGotiUI>();
		spRenderer = pieceSelectedMark.GetComponent<SpriteRenderer>();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Orthographic size is half the view height, so the view is always 4.5 world units wide,
		// which covers the board's x range of 0 to 4. Example: 1080 wide by 1920 high gives 1.778
		// × 2.25 = 4.0.
		Camera.main.orthographicSize = ((float)Screen.height / Screen.width) * 4.5f / 2;
	}

	/// <summary>
	/// Destroy takes effect only after the current frame, so the old children can still be found by
	/// name until then.
	/// </summary>
	public void disableAllParentLines() {
		foreach (Transform child in ParentLines) {
			Destroy(child.gameObject);
		}
	}
	public void disableAllParentPieces() {
		foreach (Transform child in ParentPieces) {
			Destroy(child.gameObject);
		}
	}
	/// <summary>
	/// Index ranges fix the opening layout. Indices 0 to 15 (rows y 6 down to 4) go to side 2, 16
	/// to 20 (row y 3) start empty, and 21 to 36 go to side 1.
	/// </summary>
	public void GeneratePiecesAndLines() {
		pieceListT1.Clear();
		pieceListT2.Clear();
		for (int i = 0; i < boardPoints.Length; i++) {
			var GMGoti = Instantiate(playerMain);
			GMGoti.transform.SetParent(ParentPieces);
			// Multiplies the prefab's own scale rather than setting it.
			GMGoti.transform.localScale *= 0.14f;
			GMGoti.transform.position = boardPoints[i];
			// This name is the key that getObjectByPosition searches for.
			GMGoti.name = getNameByPosition(boardPoints[i]);

			if (i < 16) {
				GMGoti.tag = "tag_2";
				GMGoti.GetComponent<SpriteRenderer>().sprite = sPlayer2;
				pieceListT2.Add(GMGoti);
			}
			else if (i > 20) {
				GMGoti.tag = "tag_1";
				GMGoti.GetComponent<SpriteRenderer>().sprite = sPlayer1;
				pieceListT1.Add(GMGoti);
			}
			else {
				// Empty slots stay as objects so they can be clicked as destinations and swapped
				// with a moving piece.
				GMGoti.tag = "tag_0";
				GMGoti.GetComponent<SpriteRenderer>().enabled = false;
				GMGoti.GetComponent<TrailRenderer>().enabled = false;
			}
		}

		for (int i = 0; i < linePoints.Length; i++) {
			Debug.Log("Tarun---DrawLine");
			// Each line animates on its own coroutine, so all lines grow at the same time.
			StartCoroutine(drawLines(linePoints[i], i));
		}
	}

	void Start () {
		GeneratePiecesAndLines();
	}
	void LateUpdate() {
		if (isShowSelectedMark) {
			spRenderer.color = new Color(1, 1, 1, Mathf.PingPong(Time.time * speed, 1));
		}

		// This fires on every frame the condition holds, but DoAutoChalByComputer sets
		// isMovePrecessing before its first yield, so only one copy starts per turn.
		if (isPlayer2Turn && currentPlayerMode == playerMode.Single && !isMovePrecessing) {
			StartCoroutine(DoAutoChalByComputer());
		}
	}

	/// <summary>
	/// Keys are built from invariant float-to-string, so 2 becomes "2" and 1.5 becomes "1.5" in any
	/// locale. These must match the dictionary keys exactly. A position that is not a board point
	/// has no key, and the lookup throws.
	/// </summary>
	Vector2[] getChalArrayForPosition(Vector2 thePos) {
		string key = "chal_" + thePos.x.ToString(CultureInfo.InvariantCulture) + "_" + thePos.y.ToString(CultureInfo.InvariantCulture);
		return chalDic[key];
	}

	Vector4[] getEatArrayForPosition(Vector2 thePos) {
		string key = "eat_" + thePos.x.ToString(CultureInfo.InvariantCulture) + "_" + thePos.y.ToString(CultureInfo.InvariantCulture);
		return eatDic[key];
	}


	/// <summary>
	/// Transform.Find returns null when no child has that name, and the next line then throws;
	/// lookups work because every board point keeps an object.
	/// </summary>
	GameObject getObjectByPosition(Vector2 position) {
		Transform child = ParentPieces.Find("piece_" + position);
		return child.gameObject;
	}

	/// <summary>
	/// Must build the same string that getObjectByPosition searches for; both use the Vector2's
	/// default string form.
	/// </summary>
	string getNameByPosition(Vector2 position) {
		return "piece_" + position;
	}

	void HideShowSelectedMark(bool isShow, Vector3 pos) {
		if (isShow) {
			pieceSelectedMark.transform.position = pos;
			pieceSelectedMark.SetActive(true);
			isShowSelectedMark = true;
		}else {
			pieceSelectedMark.SetActive(false);
			isShowSelectedMark = false;
		}
	}

	/// <summary>
	/// Capture never destroys the object. It turns into an empty slot in place, so every board
	/// point still holds exactly one object.
	/// </summary>
	void disapearTheGM(GameObject myGM) {
		if (myGM == null) {
			return;
		}
		myGM.tag = "tag_0"; //Free
		myGM.GetComponent<SpriteRenderer>().enabled = false;
		myGM.GetComponent<TrailRenderer>().enabled = false;

		// Matches by name, not by reference. The first match in side 1, otherwise in side 2, is
		// removed; when nothing matches, Remove(null) changes neither list.
		GameObject gmObj = null;
		foreach(GameObject item in pieceListT1) {
			if(gmObj == null && item.name == myGM.name) {
				gmObj = item;
			}
		}
		foreach(GameObject item2 in pieceListT2) {
			if (gmObj == null && item2.name == myGM.name) {
				gmObj = item2;
			}
		}

		pieceListT1.Remove(gmObj);
		pieceListT2.Remove(gmObj);
		componentGameUI.ShowRemainPieces(pieceListT1.Count, pieceListT2.Count);
		// When either side runs out, the result is given from side 1's view: if side 1 still holds
		// pieces, it is a win.
		if (pieceListT1.Count == 0 || pieceListT2.Count == 0) {
			if(pieceListT1.Count > 0) {
				StartCoroutine(showGameOverDialog(true, 1));
			}else {
				StartCoroutine(showGameOverDialog(false, 1));
			}
		}
	}

	IEnumerator showGameOverDialog(bool isWin, float delay) {
		yield return new WaitForSeconds(delay);
		if (isWin) {
			componentGameUI.HideShowGameOverDialog(true, "Congratulation, You Win!");
		}
		else {
			componentGameUI.HideShowGameOverDialog(true, "Sorry, Try Again!");
		}
	}

	/// <summary>
	/// Each eat entry is (middle x, middle y, landing x, landing y). The method returns the middle
	/// piece when the clicked target is empty, is that entry's landing, and the middle holds the
	/// other side; otherwise it returns null. Example: a side 2 piece at (1,6) with empty (3,6)
	/// clicked and side 1 on (2,6) returns the (2,6) piece.
	/// </summary>
	GameObject getMiddleObjectBetweenTwoGM(GameObject initialPiece, GameObject LastPiece) {
		Vector4[] eatablePos = getEatArrayForPosition(initialPiece.transform.position);
		GameObject gmInBetweenEat = null;
		foreach (Vector4 item in eatablePos) {
			Vector2 itemGMFrom = new Vector2(item.x, item.y);
			Vector2 itemGMTo = new Vector2(item.z, item.w);
			GameObject GMInBetween = getObjectByPosition(itemGMFrom);
			if (LastPiece.CompareTag("tag_0") && !GMInBetween.CompareTag("tag_0") && !GMInBetween.CompareTag(initialPiece.tag) && itemGMTo == (Vector2)LastPiece.transform.position) {
				gmInBetweenEat = GMInBetween;
			}
		}
		return gmInBetweenEat;
	}

	/// <summary>
	/// Same test without a target: true if any landing in the table is empty with an opposing piece
	/// in between. It decides whether a jump chain goes on.
	/// </summary>
	bool isPossibleToEatFromPosition(Vector2 intitialPosition, string initialGMTag) {
		Vector4[] eatablePos = getEatArrayForPosition(intitialPosition);
		bool isPossibleToEat = false;
		foreach (Vector4 item in eatablePos) {
			Vector2 itemGMFrom = new Vector2(item.x, item.y);
			Vector2 itemGMTo = new Vector2(item.z, item.w);
			GameObject GMInBetween = getObjectByPosition(itemGMFrom);
			GameObject LastPiece = getObjectByPosition(itemGMTo);
			if (LastPiece.CompareTag("tag_0") && !GMInBetween.CompareTag("tag_0") && !GMInBetween.CompareTag(initialGMTag)) {
				isPossibleToEat = true;
			}
		}
		return isPossibleToEat;
	}

	/// <summary>
	/// Example: totalSeconds 5 shows "5", "4", "3", "2", "1" for one second each, then passes the
	/// turn about 5 seconds later.
	/// </summary>
	IEnumerator showMoreEatRoutine(int totalSeconds) {
		int secondsRemaining = totalSeconds;
		while (secondsRemaining > 0) {
			componentGameUI.HideShowEatTimeOver(true, secondsRemaining.ToString());
			yield return new WaitForSeconds(1);
			secondsRemaining--;
		}
		turnPlayerToNext();
		componentGameUI.HideShowEatTimeOver(false, null);
	}

	/// <summary>
	/// Flips the turn only while a piece is selected, so a second call after the turn has already
	/// passed does nothing.
	/// </summary>
	void turnPlayerToNext() {
		if(selectedPiece != null) {
			selectedPiece = null;
			isPlayer2Turn = !isPlayer2Turn;
		}
		Debug.Log("Tarun00---isPlayer2----: " + isPlayer2Turn);
	}

	/// <summary>
	/// Handles one click. Clicking your own piece on your turn selects it. Clicking an empty slot
	/// while a piece is selected tries a step to a chalDic neighbour, then a jump over an opposing
	/// piece per eatDic.
	/// </summary>
	public void OnMyPieceClicked(GameObject gmTouch) {
		// No click counts while a move, the computer's included, is under way.
		if (isMovePrecessing) {
			return;
		}
		// Side 1 can be picked on its turn; side 2 only outside Single mode. Picking another own
		// piece just moves the selection mark.
		if ((gmTouch.CompareTag("tag_1") && !isPlayer2Turn) || (gmTouch.CompareTag("tag_2") && isPlayer2Turn && currentPlayerMode != playerMode.Single)) {
			HideShowSelectedMark(true, gmTouch.transform.position);
			selectedPiece = gmTouch;
		}
		if (gmTouch.CompareTag("tag_0") && selectedPiece != null) {

			Vector2[] chalablePos = getChalArrayForPosition(selectedPiece.transform.position);
			// Positions are whole or half values, which floats hold exactly, so Contains can
			// compare them with the table values.
			bool isCanMove = chalablePos.Contains((Vector2)gmTouch.transform.position);
			if (isCanMove) {
				HideShowSelectedMark(false, Vector3.zero);
				// A step ends a capture chain, so its countdown stops.
				if(ienumerMoreEat != null) {
					StopCoroutine(ienumerMoreEat);
					componentGameUI.HideShowEatTimeOver(false, null);
				}
				isMovePrecessing = true;
				// Both slides start in the same frame, where Time.time has not advanced, so the
				// first slide leaves selectedPiece at its start. The second call therefore still
				// reads its old square as the empty slot's destination.
				StartCoroutine(MovePieceCoroutine(selectedPiece, gmTouch.transform.position, 0.7f));
				// The turn passes only when the slide ends, and isMovePrecessing blocks clicks
				// until then.
				StartCoroutine(MovePieceCoroutine(gmTouch, selectedPiece.transform.position, 0.7f, (bool onComplete) => {
					isMovePrecessing = false;
					turnPlayerToNext();
				}));
			}

			// Null unless the target is a jump landing with an opposing piece in between.
			GameObject moreEatingPiece = getMiddleObjectBetweenTwoGM(selectedPiece, gmTouch);
			bool isCanMoreEat = (moreEatingPiece == null) ? false : true;
			// Saved now because, by the time the callback runs, gmTouch has slid to the old
			// square; this value is where the jumping piece lands.
			Vector2 savePosOfTouch = gmTouch.transform.position;
			if (isCanMoreEat) {
				HideShowSelectedMark(false, Vector3.zero);
				// Hides the captured piece at once, before the slide starts, and may start the
				// game-over dialog.
				disapearTheGM(moreEatingPiece);
				// The countdown must not pass the turn while the jump slides.
				if(ienumerMoreEat != null) {
					StopCoroutine(ienumerMoreEat);
				}
				isMovePrecessing = true;
				StartCoroutine(MovePieceCoroutine(selectedPiece, gmTouch.transform.position, 0.7f));
				StartCoroutine(MovePieceCoroutine(gmTouch, selectedPiece.transform.position, 0.7f, (bool onComplete) => {
					isMovePrecessing = false;

					// Checked from the landing square with the jumper's tag. The captured square
					// is tag_0 now, so it no longer counts as a middle.
					bool hasMoreChal = isPossibleToEatFromPosition(savePosOfTouch, selectedPiece.tag);
					if (hasMoreChal) {
						if(ienumerMoreEat != null) {
							StopCoroutine(ienumerMoreEat);
						}
						// selectedPiece stays set and the turn stays, so the player may jump again
						// within 5 seconds; after that the countdown passes the turn.
						ienumerMoreEat = showMoreEatRoutine(5);
						StartCoroutine(ienumerMoreEat);
					}else {
						if(ienumerMoreEat != null) {
							StopCoroutine(ienumerMoreEat);
							componentGameUI.HideShowEatTimeOver(false, null);
						}
						turnPlayerToNext();
					}
				}));
			}
		}
	}

	/// <summary>
	/// Holds the running countdown so that a step, a new jump or a finished chain can stop it.
	/// </summary>
	IEnumerator ienumerMoreEat;
	/// <summary>
	/// Live pieces of side 1 and side 2. disapearTheGM removes captured ones and ends the game when
	/// either list empties.
	/// </summary>
	List<GameObject> pieceListT1 = new List<GameObject>();
	List<GameObject> pieceListT2 = new List<GameObject>();

	/// <summary>
	/// Computer turn for side 2 after a 2 second pause. Any capture beats a step, then the first
	/// priorityChalList entry that is legal, then a random legal step; with none, the turn passes.
	/// </summary>
	IEnumerator DoAutoChalByComputer() {
		// Set before the wait so that LateUpdate does not start another copy on the next frame.
		isMovePrecessing = true;
		yield return new WaitForSeconds(2);
		List<Vector4> possibleChalList = new List<Vector4>();
		List<Vector4> possibleEatList = new List<Vector4>();
		foreach(var itemGM in pieceListT2) {
			// Check chal
			Vector2[] chalablePos = getChalArrayForPosition(itemGM.transform.position);
			foreach (var item in chalablePos) {
				GameObject gmChalTo = getObjectByPosition(item);
				if (gmChalTo.CompareTag("tag_0")) {
					possibleChalList.Add(new Vector4(itemGM.transform.position.x, itemGM.transform.position.y, gmChalTo.transform.position.x, gmChalTo.transform.position.y));
				}
			}
			// Check Eat
			Vector4[] eatablePos = getEatArrayForPosition(itemGM.transform.position);
			foreach (Vector4 item in eatablePos) {
				Vector2 itemGMFrom = new Vector2(item.x, item.y);
				Vector2 itemGMTo = new Vector2(item.z, item.w);
				GameObject GMInBetween = getObjectByPosition(itemGMFrom);
				GameObject LastPiece = getObjectByPosition(itemGMTo);
				if (LastPiece.CompareTag("tag_0") && !GMInBetween.CompareTag("tag_0") && !GMInBetween.CompareTag(itemGM.tag)) {
					// Eats are stored as pairs: an even index holds the jumper's position, and the
					// next index holds (middle, landing).
					possibleEatList.Add(itemGM.transform.position);
					possibleEatList.Add(new Vector4(GMInBetween.transform.position.x, GMInBetween.transform.position.y, LastPiece.transform.position.x, LastPiece.transform.position.y));
				}
			}
		}
		GameObject gmFrom = null;
		GameObject gmTo = null;
		if (possibleEatList.Count > 0) {
			// Rounds down to the pair's even start. Example: with 4 entries, a roll of 3 becomes
			// 2, so entries 2 and 3 form one jump.
			int randomEat = Random.Range(0, possibleEatList.Count);
			if(randomEat % 2 != 0) {
				randomEat -= 1;
			}
			Vector2 posFrom = possibleEatList[randomEat];
			Vector4 posTo = possibleEatList[randomEat + 1];
			gmFrom = getObjectByPosition(posFrom);
			gmTo = getObjectByPosition(new Vector2(posTo.z, posTo.w));
			GameObject gmObj = getObjectByPosition(new Vector2(posTo.x, posTo.y));
			// The captured piece is hidden before the slide. The computer makes a single jump and
			// hands the turn back without checking for more.
			disapearTheGM(gmObj);
		}
		else if (possibleChalList.Count == 0) {
			// No legal move: the turn goes back to side 1.
			isMovePrecessing = false;
			isPlayer2Turn = false;
			yield break;
		}
		else {
			// Zero works as a "none found" marker, since (0,0) is not a board point and so no
			// legal move equals it.
			Vector4 toPos = Vector4.zero;
			foreach(Vector4 item in priorityChalList) {
				if(toPos == Vector4.zero) {
					if (possibleChalList.Contains(item)) {
						toPos = item;
					}
				}
			}

			Vector4 posToCall = toPos == Vector4.zero ? possibleChalList[Random.Range(0, possibleChalList.Count)] : toPos;
			Debug.Log("PosibleList----------: " + possibleChalList.Count);
			Debug.Log("Moving----to---------: " + posToCall);
			
			gmFrom = getObjectByPosition(new Vector2(posToCall.x, posToCall.y));
			gmTo = getObjectByPosition(new Vector2(posToCall.z, posToCall.w));
		}
		// Swaps the mover with the destination slot over 1 second; the callback on the second
		// slide returns the turn to side 1.
		StartCoroutine(MovePieceCoroutine(gmFrom, gmTo.transform.position, 1));
		StartCoroutine(MovePieceCoroutine(gmTo, gmFrom.transform.position, 1, (bool onComplete) => {
			isMovePrecessing = false;
			isPlayer2Turn = false;
		}));
	}

	/// <summary>
	/// Slides a piece to endPos over totalTime seconds, measured with Time.time rather than frame
	/// counts, then calls the optional callback with true.
	/// </summary>
	public IEnumerator MovePieceCoroutine(GameObject gmPiece, Vector3 endPos, float totalTime, System.Action<bool> callback = null) {
		// Renamed before the slide starts, so from that frame on, lookups by the destination find
		// this object.
		gmPiece.name = getNameByPosition(endPos);
		float _timeStartedLerping = Time.time;
		Vector3 startPos = gmPiece.transform.position;
		float percentComplete = 0;
		while (percentComplete < 1) {
			float timeSinceStarted = Time.time - _timeStartedLerping;
			// Example: with totalTime 0.7, after 0.35 s the fraction is 0.5 and the piece is
			// halfway.
			percentComplete = timeSinceStarted / totalTime;
			gmPiece.transform.position = Vector3.Lerp(startPos, endPos, percentComplete);
			yield return null;
		}
		// Lerp clamps past 1, so this pins the exact end value that later key lookups depend on.
		gmPiece.transform.position = endPos;
		// Expects a child named mtext_num with a TextMesh; it displays the new position name.
		gmPiece.transform.Find("mtext_num").GetComponent<TextMesh>().text = gmPiece.name;
		if(callback != null) {
			callback(true);
		}
	}

	/// <summary>
	/// Draws one board line as a LineRenderer whose far end grows from start to end over 2 seconds.
	/// </summary>
	IEnumerator drawLines(Vector4 StartToEnd, int lineNum) {
		var aLine = new GameObject("Line" + lineNum).AddComponent<LineRenderer>();
		aLine.transform.SetParent(ParentLines);
		aLine.material = material;
		aLine.SetVertexCount(2);
		aLine.SetWidth(0.02f, 0.02f);
		aLine.useWorldSpace = true;
		// Both ends sit at z -3, off the pieces' plane.
		Vector3 startPos = new Vector3(StartToEnd.x, StartToEnd.y, -3);
		Vector3 endPos = new Vector3(StartToEnd.z, StartToEnd.w, -3);
		aLine.SetPosition(0, startPos);

		float _timeStartedLerping = Time.time;
		float percentComplete = 0;
		float totalTime = 2;
		while (percentComplete < 1) {
			float timeSinceStarted = Time.time - _timeStartedLerping;
			percentComplete = timeSinceStarted / totalTime;
			aLine.SetPosition(1, Vector3.Lerp(startPos, endPos, percentComplete));
			yield return null;
		}
	}

	#region Static Variable
	/// <summary>
	/// Static, so they outlive this instance and are not reset by GeneratePiecesAndLines.
	/// </summary>
	public static bool isPlayer2Turn = false;
	/// <summary>
	/// While true, clicks are ignored and the computer is not started; each move sets it and its
	/// slide callback clears it.
	/// </summary>
	public static bool isMovePrecessing = false;
	public static playerMode currentPlayerMode;

	#endregion

	GMSholoGotiUI componentGameUI;

	#region Position Variable
	/// <summary>
	/// The 37 points in order from top to bottom. GeneratePiecesAndLines relies on this order for
	/// the side split, and every chalDic and eatDic key must match one of them.
	/// </summary>
	Vector2[] boardPoints = {
		new Vector2 (1,6), new Vector2 (2,6), new Vector2 (3,6),
		new Vector2 (1.5f,5.5f), new Vector2 (2,5.5f), new Vector2 (2.5f,5.5f),
		new Vector2 (0,5), new Vector2 (1,5), new Vector2 (2,5), new Vector2 (3,5), new Vector2 (4,5),
		new Vector2 (0,4), new Vector2 (1,4), new Vector2 (2,4), new Vector2 (3,4), new Vector2 (4,4),
		new Vector2 (0,3), new Vector2 (1,3), new Vector2 (2,3), new Vector2 (3,3), new Vector2 (4,3),
		new Vector2 (0,2), new Vector2 (1,2), new Vector2 (2,2), new Vector2 (3,2), new Vector2 (4,2),
		new Vector2 (0,1), new Vector2 (1,1), new Vector2 (2,1), new Vector2 (3,1), new Vector2 (4,1),
		new Vector2 (1.5f,0.5f), new Vector2 (2,0.5f), new Vector2 (2.5f,0.5f),
		new Vector2 (1,0), new Vector2 (2,0), new Vector2 (3,0)
	};

	/// <summary>
	/// Each entry is (start x, start y, end x, end y) of one drawn board line.
	/// </summary>
	Vector4[] linePoints =
		{
		new Vector4(3,0,0,3), new Vector4(0,3,3,6), new Vector4(3,6,1,6),
		new	Vector4(1,6,4,3), new Vector4(4,3,1,0), new Vector4(1,0,3,0),
		new Vector4(1.5f,5.5f,2.5f,5.5f), new Vector4(0,5,4,5), new Vector4(0,4,4,4),
		new Vector4(0,3,4,3), new Vector4(0,2,4,2), new Vector4(0,1,4,1),
		new Vector4(1.5f,0.5f,2.5f,0.5f), new Vector4(0,1,0,5), new Vector4(1,1,1,5),
		new Vector4(3,1,3,5), new Vector4(4,1,4,5), new Vector4(4,1,0,5),
		new	Vector4(0,1,4,5), new Vector4(2,0,2,6)
	};

	/// <summary>
	/// Moves as (from x, from y, to x, to y), tried in this order by the computer before falling
	/// back to a random step; all of them start from side 2's opening area.
	/// </summary>
	Vector4[] priorityChalList = {
		new Vector4 (1, 6, 1.5f, 5.5f), new Vector4 (3, 6, 2.5f, 5.5f), new Vector4 (2, 6, 2, 5.5f),

		new Vector4 (2, 5.5f, 2, 5), new Vector4 (1.5f, 5.5f, 2, 5), new Vector4 (2.5f, 5.5f, 2, 5),

		new Vector4 (2, 5, 1, 4), new Vector4 (2, 5, 3, 4),

		new Vector4 (1, 4, 0, 3), new Vector4 (1, 4, 2, 3),
		new Vector4 (3, 4, 4, 3), new Vector4 (3, 4, 2, 3)
	};

	/// <summary>
	/// Keyed by the jumper's position. Each value lists (middle, landing) pairs on a straight line,
	/// for example from (1,6) over (2,6) to (3,6).
	/// </summary>
	Dictionary<string, Vector4[]> eatDic = new Dictionary<string, Vector4[]>()
	{
		{ "eat_1_6", new Vector4[]{new Vector4(2,6,3,6), new Vector4(1.5f,5.5f,2,5)}},
		{ "eat_2_6", new Vector4[]{new Vector4(2,5.5f,2,5)}},
		{ "eat_3_6", new Vector4[]{new Vector4(2.5f,5.5f,2,5), new Vector4(2,6,1,6)}},


		{ "eat_1.5_5.5", new Vector4[]{new Vector4(2,5.5f,2.5f,5.5f), new Vector4(2,5,3,4)}},
		{ "eat_2_5.5", new Vector4[]{new Vector4(2,5,2,4)}},
		{ "eat_2.5_5.5", new Vector4[]{new Vector4(2,5,1,4), new Vector4(2,5.5f,1.5f,5.5f)}},


		{ "eat_0_5", new Vector4[]{new Vector4(1,5,2,5), new Vector4(0,4,0,3), new Vector4(1,4,2,3)}},
		{ "eat_1_5", new Vector4[]{new Vector4(2,5,3,5), new Vector4(1,4,1,3)}},
		{ "eat_2_5", new Vector4[]{new Vector4(1.5f,5.5f,1,6), new Vector4(2,5.5f,2,6), new Vector4(2.5f,5.5f,3,6), new Vector4(3,5,4,5), new Vector4(3,4,4,3), new Vector4(2,4,2,3), new Vector4(1,4,0,3), new Vector4(1,5,0,5)}},
		{ "eat_3_5", new Vector4[]{new Vector4(3,4,3,3), new Vector4(2,5,1,5)}},
		{ "eat_4_5", new Vector4[]{new Vector4(4,4,4,3), new Vector4(3,4,2,3), new Vector4(3,5,2,5)}},


		{ "eat_0_4", new Vector4[]{new Vector4(1,4,2,4), new Vector4(0,3,0,2)}},
		{ "eat_1_4", new Vector4[]{new Vector4(2,5,2.5f,5.5f), new Vector4(2,4,3,4), new Vector4(2,3,3,2), new Vector4(1,3,1,2)}},
		{ "eat_2_4", new Vector4[]{new Vector4(2,5,2,5.5f), new Vector4(3,4,4,4), new Vector4(2,3,2,2), new Vector4(1,4,0,4)}},
		{ "eat_3_4", new Vector4[]{new Vector4(3,3,3,2), new Vector4(2,3,1,2), new Vector4(2,4,1,4), new Vector4(2,5,1.5f,5.5f)}},
		{ "eat_4_4", new Vector4[]{new Vector4(4,3,4,2), new Vector4(3,4,2,4)}},


		{ "eat_0_3", new Vector4[]{new Vector4(0,4,0,5), new Vector4(1,4,2,5), new Vector4(1,3,2,3), new Vector4(1,2,2,1), new Vector4(0,2,0,1)}},
		{ "eat_1_3", new Vector4[]{new Vector4(1,4,1,5), new Vector4(2,3,3,3), new Vector4(1,2,1,1)}},
		{ "eat_2_3", new Vector4[]{new Vector4(2,4,2,5), new Vector4(3,4,4,5), new Vector4(3,3,4,3), new Vector4(3,2,4,1), new Vector4(2,2,2,1), new Vector4(1,2,0,1), new Vector4(1,3,0,3), new Vector4(1,4,0,5)}},
		{ "eat_3_3", new Vector4[]{new Vector4(3,4,3,5), new Vector4(3,2,3,1), new Vector4(2,3,1,3)}},
		{ "eat_4_3", new Vector4[]{new Vector4(4,4,4,5), new Vector4(4,2,4,1), new Vector4(3,2,2,1), new Vector4(3,3,2,3), new Vector4(3,4,2,5)}},


			{ "eat_0_2", new Vector4[]{new Vector4(0,3,0,4), new Vector4(1,2,2,2)}},
			{ "eat_1_2", new Vector4[]{new Vector4(1,3,1,4), new Vector4(2,3,3,4), new Vector4(2,2,3,2), new Vector4(2,1,2.5f,0.5f)}},
			{ "eat_2_2", new Vector4[]{new Vector4(2,3,2,4), new Vector4(3,2,4,2), new Vector4(2,1,2,0.5f), new Vector4(1,2,0,2)}},
			{ "eat_3_2", new Vector4[]{new Vector4(3,3,3,4), new Vector4(2,1,1.5f,0.5f), new Vector4(2,3,1,4), new Vector4(2,2,1,2)}},
			{ "eat_4_2", new Vector4[]{new Vector4(4,3,4,4), new Vector4(3,2,2,2)}},


		{ "eat_0_1", new Vector4[]{new Vector4(0,2,0,3), new Vector4(1,2,2,3), new Vector4(1,1,2,1)}},
		{ "eat_1_1", new Vector4[]{new Vector4(1,2,1,3), new Vector4(2,1,3,1)}},
		{ "eat_2_1", new Vector4[]{new Vector4(1,2,0,3), new Vector4(2,2,2,3), new Vector4(3,2,4,3), new Vector4(3,1,4,1), new Vector4(1.5f,0.5f,1,0), new Vector4(2,0.5f,2,0), new Vector4(2.5f,0.5f,3,0), new Vector4(1,1,0,1)}},
		{ "eat_3_1", new Vector4[]{new Vector4(3,2,3,3), new Vector4(2,1,1,1)}},
		{ "eat_4_1", new Vector4[]{new Vector4(4,2,4,3), new Vector4(3,1,2,1), new Vector4(3,2,2,3)}},


		{ "eat_1.5_0.5", new Vector4[]{new Vector4(2,1,3,2), new Vector4(2,0.5f,2.5f,0.5f)}},
		{ "eat_2_0.5", new Vector4[]{new Vector4(2,1,2,2)}},
		{ "eat_2.5_0.5", new Vector4[]{new Vector4(2,1,1,2), new Vector4(2,0.5f,1.5f,0.5f)}},


		{ "eat_1_0", new Vector4[]{new Vector4(1.5f,0.5f,2,1), new Vector4(2,0,3,0)}},
		{ "eat_2_0", new Vector4[]{new Vector4(2,0.5f,2,1)}},
		{ "eat_3_0", new Vector4[]{new Vector4(2,0,1,0), new Vector4(2.5f,0.5f,2,1)}}
	};

	//====allUnique chal====//
	Dictionary<string, Vector2[]> chalDic = new Dictionary<string, Vector2[]>()
	{
		{ "chal_1_6", new Vector2[]{ new Vector2(2,6), new Vector2(1.5f,5.5f)}},
		{ "chal_2_6", new Vector2[]{ new Vector2(3,6), new Vector2(2,5.5f),new Vector2(1,6)}},
		{ "chal_3_6", new Vector2[]{ new Vector2(2.5f,5.5f), new Vector2(2,6)}},


		{ "chal_1.5_5.5", new Vector2[]{ new Vector2(1,6), new Vector2(2, 5.5f), new Vector2(2,5)}},
		{ "chal_2_5.5", new Vector2[]{ new Vector2(2,6), new Vector2(2.5f,5.5f), new Vector2(2, 5),new Vector2(1.5f,5.5f)}},
		{ "chal_2.5_5.5", new Vector2[]{ new Vector2(3,6),new Vector2(2,5), new Vector2(2,5.5f)}},


		{ "chal_0_5", new Vector2[]{ new Vector2(1,5), new Vector2(1,4), new Vector2(0,4)}},
		{ "chal_1_5", new Vector2[]{ new Vector2(2,5), new Vector2(1,4),new Vector2(0,5)}},
	    { "chal_2_5", new Vector2[]{ new Vector2(1.5f,5.5f), new Vector2(2,5.5f),new Vector2(2.5f,5.5f), new Vector2(3,5), new Vector2(3,4), new Vector2(2,4), new Vector2(1,4), new Vector2(1,5)}},
		{ "chal_3_5", new Vector2[]{ new Vector2(4,5), new Vector2(3,4), new Vector2(2,5)}},
		{ "chal_4_5", new Vector2[]{ new Vector2(4,4), new Vector2(3,4), new Vector2(3,5)}},


		{ "chal_0_4", new Vector2[]{ new Vector2(0,5), new Vector2(1,4), new Vector2(0,3)}},
		{ "chal_1_4", new Vector2[]{ new Vector2(0,5), new Vector2(1,5),new Vector2(2,5), new Vector2(0,3), new Vector2(1,3), new Vector2(2,3), new Vector2(0,4), new Vector2(2,4)}},
		{ "chal_2_4", new Vector2[]{ new Vector2(2,5), new Vector2(3,4), new Vector2(2,3), new Vector2(1,4)}},
		{ "chal_3_4", new Vector2[]{ new Vector2(2,5),new Vector2(3,5), new Vector2(4,5), new Vector2(2,3), new Vector2(3,3), new Vector2(4,3), new Vector2(2,4), new Vector2(4,4)}},
		{ "chal_4_4", new Vector2[]{ new Vector2(4,5), new Vector2(3,4), new Vector2(4,3)}},


		{ "chal_0_3", new Vector2[]{ new Vector2(0,4), new Vector2(1,4), new Vector2(1,3), new Vector2(0,2), new Vector2(1,2)}},
		{ "chal_1_3", new Vector2[]{ new Vector2(1,4), new Vector2(2,3), new Vector2(1,2),new Vector2(0,3)}},
		{ "chal_2_3", new Vector2[]{ new Vector2(1,4),new Vector2(2,4), new Vector2(3,4),new Vector2(3,3), new Vector2(1,2), new Vector2(2,2), new Vector2(3,2), new Vector2(1,3)}},
		{ "chal_3_3", new Vector2[]{ new Vector2(3,4),new Vector2(4,3), new Vector2(3,2),new Vector2(2,3)}},
		{ "chal_4_3", new Vector2[]{ new Vector2(4,4),new Vector2(4,2), new Vector2(3,2),new Vector2(3,3), new Vector2(3,4)}},


		{ "chal_0_2", new Vector2[]{ new Vector2(0,3),new Vector2(1,2), new Vector2(0,1)}},
		{ "chal_1_2", new Vector2[]{ new Vector2(0,3), new Vector2(1,3),new Vector2(2,3),new Vector2(2,2), new Vector2(0,1), new Vector2(1,1), new Vector2(2,1), new Vector2(0,2)}},
		{ "chal_2_2", new Vector2[]{ new Vector2(2,3),new Vector2(3,2), new Vector2(2,1),new Vector2(1,2)}},
		{ "chal_3_2", new Vector2[]{ new Vector2(2,3), new Vector2(3,3),new Vector2(4,3),new Vector2(4,2), new Vector2(2,1), new Vector2(3,1), new Vector2(4,1), new Vector2(2,2)}},
		{ "chal_4_2", new Vector2[]{ new Vector2(4,3), new Vector2(4,1),new Vector2(3,2)}},


		{ "chal_0_1", new Vector2[]{ new Vector2(0,2), new Vector2(1,2), new Vector2(1,1)}},
		{ "chal_1_1", new Vector2[]{ new Vector2(1,2), new Vector2(2,1), new Vector2(0,1)}},
		{ "chal_2_1", new Vector2[]{ new Vector2(1,2), new Vector2(2,2),new Vector2(3,2), new Vector2(3,1), new Vector2(1.5f,0.5f),new Vector2(2,0.5f), new Vector2(2.5f,0.5f), new Vector2(1,1)}},
		{ "chal_3_1", new Vector2[]{ new Vector2(3,2), new Vector2(4,1), new Vector2(2,1)}},
		{ "chal_4_1", new Vector2[]{ new Vector2(4,2), new Vector2(3,1), new Vector2(3,2)}},


		{ "chal_1.5_0.5", new Vector2[]{ new Vector2(2,1),new Vector2(2,0.5f),new Vector2(1,0)}},
		{ "chal_2_0.5", new Vector2[]{ new Vector2(2,1),new Vector2(2.5f,0.5f), new Vector2(2f,0), new Vector2(1.5f,0.5f)}},
		{ "chal_2.5_0.5", new Vector2[]{ new Vector2(2,1),new Vector2(3,0), new Vector2(2,0.5f)}},


		{ "chal_1_0", new Vector2[]{ new Vector2(1.5f,0.5f), new Vector2(2,0)}},
		{ "chal_2_0", new Vector2[]{ new Vector2(2,0.5f), new Vector2(3,0), new Vector2(1,0)}},
		{ "chal_3_0", new Vector2[]{ new Vector2(2,0), new Vector2(2.5f,0.5f)}}

	};
	#endregion
}
