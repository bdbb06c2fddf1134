/*
 * Turns left-button presses into static tap and swipe events. A press that is not over UI records
 * its position, starts a stopwatch and raises the tap event. The matching release raises the swipe
 * event with the start point, end point and elapsed milliseconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Diagnostics;

public class ManagerUserInput : MonoBehaviour {

	public static ManagerUserInput instance;
	public static event System.Action<Vector2> tapHappenByUser;
	public static event System.Action<Vector2,Vector2,float> swipeHappenByUser;

	private Vector2 firstClickPos;
	private PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
	private Stopwatch aStopWatch;

	void Awake() {
		// Later copies destroy themselves. The object starts inactive, so Update runs only after
		// it is enabled.
		if (!instance) {
			instance = this;
		}else {
			Destroy (gameObject);
		}
		DontDestroyOnLoad (gameObject);
		gameObject.SetActive (false);
	}
		
	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
			if(!IsPointerOverUIObject()){
				firstClickPos = Input.mousePosition;
				aStopWatch = Stopwatch.StartNew();
				tapHappenByUser.Invoke(firstClickPos);
			}
		}

		if(Input.GetMouseButtonUp(0))
		{
			// A null stopwatch means the press began over UI or has already been handled, so no
			// swipe event is raised.
			if (aStopWatch != null) {
				Vector2 secondClickPos = Input.mousePosition;
				aStopWatch.Stop ();
				swipeHappenByUser.Invoke (firstClickPos, secondClickPos, aStopWatch.ElapsedMilliseconds);
				aStopWatch = null;
			}
		}
	}

	private bool IsPointerOverUIObject(){
		eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		var results = new System.Collections.Generic.List<RaycastResult>();
		EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
		return results.Count > 0;
	}
}
