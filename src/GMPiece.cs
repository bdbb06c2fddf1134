/*
 * Forwards left clicks on this GameObject's collider to GMSholoGoti.instance, ignoring clicks that
 * land on UI elements.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class GMPiece : MonoBehaviour {
	PointerEventData eventDataCurrentPosition = new PointerEventData (EventSystem.current);

	void OnMouseDown () {
		if (Input.GetMouseButtonDown (0) && !IsPointerOverUIObject ()) {
			GMSholoGoti.instance.OnMyPieceClicked (gameObject);
		}
	}

	/// <summary>
	/// Raycasts through the EventSystem at the mouse position, reusing one PointerEventData; any
	/// hit counts as UI.
	/// </summary>
	private bool IsPointerOverUIObject () {
		eventDataCurrentPosition.position = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> results = new List<RaycastResult> ();
		EventSystem.current.RaycastAll (eventDataCurrentPosition, results);
		return results.Count > 0;
	}
}
