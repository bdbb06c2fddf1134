/*
 * Draws a dotted line from the point where a press starts to the pointer's current position. It
 * uses seven child images, which are found by name when the object is enabled. LateUpdate records
 * the start point and starts a coroutine that moves the dots while the shared drawLine flag is
 * set. Releasing the button clears the flag, which ends the loop and hides the dots.
 */
using System.Collections;
using UnityEngine;

public class DottedDrag : MonoBehaviour {

	/// <summary>
	/// Screen positions have z = 0, so adding this sets the depth that ScreenToWorldPoint projects
	/// to, 99 units from uiCamera.
	/// </summary>
	private Vector3 zPosition = new Vector3 (0, 0, 99);
	
	private Transform img0;
	private Transform img1;
	private Transform img2;
	private Transform img3;
	private Transform img4;
	private Transform img5;
	private Transform img6;
	private Vector3 mousePosStart;
	private Vector3 mousePosCurrent;
	private bool drawLine;

	public void OnEnable ()
	{
		img0 = transform.Find ("img0");
		img1 = transform.Find ("img1");
		img2 = transform.Find ("img2");
		img3 = transform.Find ("img3");
		img4 = transform.Find ("img4");
		img5 = transform.Find ("img5");
		img6 = transform.Find ("img6");
	}

	public void LateUpdate()
	{
		if (Input.GetMouseButtonDown (0) && DataPreferance.currentGameState == DataPreferance.GameState.Running) {

			Vector3 tmpMousePosStart = Input.mousePosition + zPosition;
			mousePosStart = ManagerUI.instance.uiCamera.ScreenToWorldPoint (tmpMousePosStart);
			
			// A coroutine is started for each touch that is not over a UI element. With no
			// touches, the start point is recorded but no line is drawn.
			foreach (Touch touch in Input.touches) {
				if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(touch.fingerId))  {
					drawLine = true;
					StartCoroutine (DrawMousePosDrags ());
				}
			}
		}

		if (Input.GetMouseButtonUp (0)) {
			drawLine = false;
		}
	}

	private IEnumerator DrawMousePosDrags()
	{
		// Spreads the dots evenly from start to current at fractions of about sixths. For example,
		// a start x of 0 and a current x of 6 put the dots at about 0, 1, 2, 3, 4, 5 and 6.
		while (drawLine) {
			Vector3 mouseCurrentWithZ = Input.mousePosition + zPosition;
			mousePosCurrent = ManagerUI.instance.uiCamera.ScreenToWorldPoint (mouseCurrentWithZ);
			
			img0.gameObject.SetActive (true);
			img1.gameObject.SetActive (true);
			img2.gameObject.SetActive (true);
			img3.gameObject.SetActive (true);
			img4.gameObject.SetActive (true);
			img5.gameObject.SetActive (true);
			img6.gameObject.SetActive (true);
			
			img0.position = mousePosStart;
			img1.position = Vector3.Lerp (mousePosStart, mousePosCurrent, 0.166f);
			img2.position = Vector3.Lerp (mousePosStart, mousePosCurrent, 0.333f);
			img3.position = Vector3.Lerp (mousePosStart, mousePosCurrent, 0.5f);
			img4.position = Vector3.Lerp (mousePosStart, mousePosCurrent, 0.666f);
			img5.position = Vector3.Lerp (mousePosStart, mousePosCurrent, 0.833f);
			img6.position = mousePosCurrent;

			yield return DataConstants.delayP03s;
		}

		// Runs once drawLine is cleared, hiding every dot until the next drag.
		img0.gameObject.SetActive (false);
		img1.gameObject.SetActive (false);
		img2.gameObject.SetActive (false);
		img3.gameObject.SetActive (false);
		img4.gameObject.SetActive (false);
		img5.gameObject.SetActive (false);
		img6.gameObject.SetActive (false);
	}
}
