/*
 * Moves the game camera and animates shader colors and glow on four renderers found under it, with
 * each change running as its own coroutine over several frames. Awake must run first. It records
 * the camera's starting x and looks up the Background, Foreground, GlowFog_1 and GlowFog_2
 * children that the other methods use. The two environment methods pick colors from DataConstants
 * tables, convert them with DataConstants.convertToColor, and pass them to the background,
 * foreground and fog renderers.
 */
using UnityEngine;
using System.Collections;

public class ManagerGameCam : MonoBehaviour {
	public Camera gameCamera;
	/// <summary>
	/// World position of the screen's top-right corner, computed once in Awake at depth 0.
	/// </summary>
	public static Vector3 stageDimension;

	/// <summary>
	/// The camera's x at Awake. It is added to the player's x so that later moves keep this
	/// starting offset.
	/// </summary>
	float 		camEdgeX;

	Renderer 	rendBackground;
	Renderer 	rendForeground;
	Renderer 	rendGlowFog1;
	Renderer 	rendGlowFog2;

	void Awake(){
		stageDimension = gameCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		camEdgeX = gameCamera.transform.position.x; 

		rendBackground	= gameCamera.transform.Find("Background").GetComponent<Renderer>();
		rendForeground	= gameCamera.transform.Find("Foreground").GetComponent<Renderer>();
		rendGlowFog1	= gameCamera.transform.Find("GlowFog_1").GetComponent<Renderer>();
		rendGlowFog2	= gameCamera.transform.Find("GlowFog_2").GetComponent<Renderer>();
	}
	public void moveCameraToHere(Vector3 playerPos, float time){
		Vector3 fromPosition = gameCamera.transform.position;
		Vector3 toPosition 	= new Vector3(playerPos.x + camEdgeX, fromPosition.y, fromPosition.z);
		StartCoroutine(transformCamera(fromPosition, toPosition, time));
	}
	IEnumerator transformCamera(Vector3 startPosition, Vector3 toPosition, float time){
		float elapsedTime = 0;
		// The position is lerped by elapsed over time, and the final assignment snaps it to the
		// target. A time of 0 or less therefore moves the camera there at once.
		while (elapsedTime < time) {
			gameCamera.transform.position = Vector3.Lerp(startPosition, toPosition, elapsedTime/time);
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		gameCamera.transform.position = toPosition;
	}
	public void changeColorsOfBackground(Color toColorTop, Color toColorBottom, float speed){
		StartCoroutine(routineChangeBackgroundColor(toColorTop, toColorBottom, speed));
	}
	IEnumerator routineChangeBackgroundColor(Color toColorTop, Color toColorBottom, float speed){
		Color currentTopColor 	= rendBackground.material.GetColor("_TopColor");
		Color currentBottomColor= rendBackground.material.GetColor("_BottomColor");

		float progress = 0;
		// Progress grows by speed per second, so a speed of 0.5 takes about 2 seconds. The last
		// step may pass 1, which Color.Lerp clamps, so the fade ends on the exact target.
		while (progress < 1) {
			progress +=  Time.deltaTime * speed;
			rendBackground.material.SetColor("_TopColor", Color.Lerp(currentTopColor, toColorTop, progress));
			rendBackground.material.SetColor("_BottomColor", Color.Lerp(currentBottomColor, toColorBottom, progress));
			yield return null;
		}
	}
	public void changeColorOfRenderer(Renderer theRenderer, Color toColor, float speed){
		StartCoroutine(routineChangeRenderer(theRenderer, toColor, speed));
	}
	IEnumerator routineChangeRenderer(Renderer theRenderer, Color toColor, float speed){
		// Uses the same timing as the background fade, applied to the _Color property.
		Color currentColor 	= theRenderer.material.GetColor("_Color");

		float progress = 0;
		while (progress <= 1) {
			progress +=  Time.deltaTime * speed;
			theRenderer.material.SetColor("_Color", Color.Lerp(currentColor, toColor, progress));
			yield return null;
		}
	}
	public void ChangeGlowPowerOfRenderer(Renderer theRenderer, float toPower, float speed){
		StartCoroutine(routineChangeGlowPower(theRenderer, toPower, speed));
	}
	IEnumerator routineChangeGlowPower(Renderer theRenderer, float toPower, float speed){
		theRenderer.gameObject.SetActive(true);
		float initialPower = theRenderer.material.GetFloat("_Power");

		float progress = initialPower;
		// The power rises from the current _Power along an ease-out curve until it passes toPower.
		// With speed 2 and a starting power of 0, a target of 0.15 is passed in about 0.075
		// seconds.
		while (progress <= toPower) {
			progress +=  Time.deltaTime * speed;
			theRenderer.material.SetFloat("_Power", Util_Easing.EaseOutSine(initialPower, toPower, Mathf.InverseLerp(initialPower, toPower, progress)));
			yield return null;
		}
		// After the DataConstants.delayP2s pause, the power falls linearly at the same speed. It
		// is then set back to its starting value and the renderer is hidden again.
		yield return DataConstants.delayP2s;
		while (progress >= initialPower) {
			progress -=  Time.deltaTime * speed;
			theRenderer.material.SetFloat("_Power", progress);
			yield return null;
		}
		theRenderer.material.SetFloat("_Power", initialPower);
		theRenderer.gameObject.SetActive(false);
	}
	public void changeColorOfForeground(Color toColor, float speed){
		changeColorOfRenderer(rendForeground, toColor, speed);
	}
	public void changeGlowFog_1_color(Color toColor, float speed){
		changeColorOfRenderer(rendGlowFog1, toColor, speed);
	}
	public void changeGlowFog_2_power(float toPower, float speed){
		ChangeGlowPowerOfRenderer(rendGlowFog2, toPower, speed);
	}
	public void changeEnverionmentColorForType_A() {
		int value = Random.Range(0, DataConstants.bgTopColors_A.Length);
		// The index used is drawn from 0 to 4, because the integer Random.Range excludes its upper
		// bound. It selects matching entries from the four _A color tables.
		value = Random.Range(0, 5);
		changeColorsOfBackground(DataConstants.convertToColor(DataConstants.bgTopColors_A[value])
			, DataConstants.convertToColor(DataConstants.bgBottomColors_A[value]), 0.5f);

		changeColorOfForeground(DataConstants.convertToColor(DataConstants.foregroundColors_A[value]), 0.5f);
		changeGlowFog_1_color(DataConstants.convertToColor(DataConstants.GlowFog_1Colors_A[value]), 0.5f);
		changeGlowFog_2_power(0.15f, 2);
	}
	public void changeEnverionmentColorForType_B() {
		// Type B indexes by DataConstants.levelWaysColorId and fades at speed 5.5, which takes
		// about 0.18 seconds. It does not touch the second fog.
		changeColorsOfBackground(DataConstants.convertToColor(DataConstants.bgTopColors_B[DataConstants.levelWaysColorId])
			, DataConstants.convertToColor(DataConstants.bgBottomColors_B[DataConstants.levelWaysColorId]), 5.5f);
		
		changeColorOfForeground(DataConstants.convertToColor(DataConstants.foregroundColors_B[DataConstants.levelWaysColorId]), 5.5f);
		changeGlowFog_1_color(DataConstants.convertToColor(DataConstants.GlowFog_1Colors_B[DataConstants.levelWaysColorId]), 5.5f);
	}
}
