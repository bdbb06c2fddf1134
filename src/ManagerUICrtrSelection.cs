/*
 * Runs a character-picking screen. Start builds one button per entry of the serialized character
 * array. A click on a button stores its index as the selection, updates the stat texts and
 * preview, and redraws every button's lock, price and shading from the stored unlock flags. The
 * shared play/buy button then either spends coins to unlock the selected index, or stores it as
 * the current character, raises the static change event and closes the panel. Indices 1 and 2 can
 * also be unlocked through a social dialog. Buttons are found again by the name "BtnPerCharacter_"
 * plus index, so GenerateAllButtons must run before RefreshAllButtons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using System;

public class ManagerUICrtrSelection : MonoBehaviour {

	public Button btnPlayMultiTask;
	public Text text_MultiTask;
	public Text text_crtrWeight;
	public Text text_crtrRotationSpeed;

	public Image crtrAvaterImage;
	public Transform crtrAvaterMesh;

	/// <summary>
	/// Raised after a selection is confirmed, or through CrtrChangedHappendExplicitly; it is
	/// static, so listeners need no reference to this component.
	/// </summary>
	public static event Action CrtrChangedHappend;


	[Header ("Social Like Dialog")]
	public GameObject panelSocialLike;
	public Text textSocialMsg;
	public Button btnSocialLIkeGo;
	public Button btnSocialClose;

	public Sprite spriteSociFB;
	public Sprite spriteSociTwitter;

	public Image crtrSocialAvaterImage;
	public Transform crtrSocialAvaterMesh;

	[Header ("Scroll Panel")]
	public GameObject panelCharacterSelection;
	public RectTransform btnContainerPanel;
	public RectTransform btnContainerScrollP;
	public GameObject btnPerCharacter;
	public Material matUnlockedShade;

	[Header ("Crtr Sprites Info")]
	public Sprite spriteFB;
	public Sprite spriteTwitter;

	//**is it character or crtr
	public bool isAvaterMesh;
	/// <summary>
	/// The array index is the character id used for the unlock flags, the stored current id and the
	/// button names.
	/// </summary>
	[SerializeField]
	private CrtrInfo[] allCharacters;
	/// <summary>
	/// Index of the button clicked last, seeded in Awake from the stored current id; it may point
	/// at a locked character, in which case the play button tries to buy it.
	/// </summary>
	private int selectedBtnID;
	/// <summary>
	/// True only while the selection panel is shown; LateUpdate spins the previews only then.
	/// </summary>
	private bool _shouldCharacterRotate;

	private ManagerUISettings componantSettings;

	void Awake ()
	{
		componantSettings = GetComponent<ManagerUISettings> ();
		// Read in Awake so the selection exists before Start builds and redraws the buttons.
		selectedBtnID = DataPreferance.getCurrentCrtrId ();
	}

	void Start ()
	{
		panelSocialLike.SetActive (false);
		//as 0 id character is by default unlocked, although it may changed in store
		DataPreferance.setIsCrtrUnlocked (0, true);

		setAvaterForPreview (DataPreferance.getCurrentCrtrId ());
		DataPreferance.setIsCrtrUnlocked (1, false);
		DataPreferance.setIsCrtrUnlocked (6, false);
		DataPreferance.setIsCrtrUnlocked (7, false);

		// Only one preview form is active: the mesh roots when isAvaterMesh is set, the sprite
		// images otherwise, for both the main and the social preview.
		if (isAvaterMesh) {
			crtrAvaterMesh.gameObject.SetActive (true);
			crtrSocialAvaterMesh.gameObject.SetActive (true);
			crtrAvaterImage.gameObject.SetActive (false);
			crtrSocialAvaterImage.gameObject.SetActive (false);
		} else {
			crtrAvaterMesh.gameObject.SetActive (false);
			crtrSocialAvaterMesh.gameObject.SetActive (false);
			crtrAvaterImage.gameObject.SetActive (true);
			crtrSocialAvaterImage.gameObject.SetActive (true);
		}

		// Order matters: RefreshAllButtons looks up the buttons by the names GenerateAllButtons
		// gives them.
		GenerateAllButtons ();
		RefreshAllButtons ();

		btnPlayMultiTask.onClick.AddListener (
			() => {
				ManagerSound.instance.playSound (ManagerSound.button_click);
				// A locked selection makes this a purchase. For example, price 500 with 620 coins
				// unlocks it, leaves 120 and relabels the button PLAY; with 400 coins only the
				// low-coin dialog appears.
				if (!DataPreferance.getIsCrtrUnlocked (selectedBtnID)) {
					//lets buy it
					if (DataPreferance.getAvailableTotalCoin () >= allCharacters [selectedBtnID].price) {
						DataPreferance.setIsCrtrUnlocked (selectedBtnID, true);
						DataPreferance.subtractFromAvailableCoin (allCharacters [selectedBtnID].price);
						ManagerUIScore.instance.RefreshAllUIScore ();
						text_MultiTask.text = "PLAY";
						RefreshAllButtons ();
					} else {
						ManagerUI.instance.showAnyDialogMsg ("Low Coin", "Not have enough coin to buy!", null);
					}
				} else {
					// An unlocked selection is stored as current, listeners are told, and the
					// panel closes.
					DataPreferance.setCurrentCrtrId (selectedBtnID);
					CrtrChangedHappend ();
					hideShowCharacterSelectionPanel (false);
				}
			}
		);


	}

	void LateUpdate ()
	{
		if (_shouldCharacterRotate) {
			if (isAvaterMesh) {
				// Spins at 20 degrees per second in the negative direction, scaled by deltaTime so
				// speed does not depend on frame rate; meshes turn about Y and Z, flat images only
				// about Z.
				crtrAvaterMesh.transform.Rotate (new Vector3 (0, 20 * (-1) * Time.deltaTime, 20 * (-1) * Time.deltaTime));
				crtrSocialAvaterMesh.transform.Rotate (new Vector3 (0, 20 * (-1) * Time.deltaTime, 20 * (-1) * Time.deltaTime));
			} else {
				crtrAvaterImage.transform.Rotate (new Vector3 (0, 0, 20 * (-1) * Time.deltaTime));
				crtrSocialAvaterImage.transform.Rotate (new Vector3 (0, 0, 20 * (-1) * Time.deltaTime));
			}
		}
	}

	/// <summary>
	/// theId must be a valid array index, from 0 to getAllCharactersCount() minus 1; there is no
	/// range check.
	/// </summary>
	public Sprite getCurrentCrtrImage (int theId)
	{
		return allCharacters [theId].crtrImage;
	}

	public GameObject getCurrentCrtrPFab (int theId)
	{
		return allCharacters [theId].crtrPFab;
	}

	public int getAllCharactersCount ()
	{
		return allCharacters.Length;
	}

	public GameObject getPanelCrtrSelection ()
	{
		return panelCharacterSelection;
	}

	public void CrtrChangedHappendExplicitly ()
	{
		CrtrChangedHappend ();
	}

	/// <summary>
	/// Sprite mode only swaps the sprite; mesh mode clears the preview root, spawns the prefab at
	/// local origin, scales it by 550 and moves it to the UI layer so the UI camera draws it.
	/// </summary>
	void setAvaterForPreview (int whichItem)
	{
		if (!isAvaterMesh) {
			crtrAvaterImage.sprite = allCharacters [whichItem].crtrImage;
		} else {
			//destory prev
			foreach (Transform child in crtrAvaterMesh) {
				Destroy (child.gameObject);
			}
			GameObject newCrtr = GameObject.Instantiate (allCharacters [whichItem].crtrPFab);
			newCrtr.transform.SetParent (crtrAvaterMesh);
			newCrtr.transform.localScale = Vector3.one * 550;
			newCrtr.transform.localPosition = Vector3.zero;
			DataConstants.ChangeLayersRecursively (newCrtr.transform, "UI");
		}
	}

	/// <summary>
	/// Same steps as setAvaterForPreview, but for the social dialog's preview, at scale 420.
	/// </summary>
	void setAvaterAccordingSocialLike (int whichItem)
	{
		if (!isAvaterMesh) {
			crtrSocialAvaterImage.sprite = allCharacters [whichItem].crtrImage;
		} else {
			//destory prev
			foreach (Transform child in crtrSocialAvaterMesh) {
				Destroy (child.gameObject);
			}
			GameObject newCrtr = GameObject.Instantiate (allCharacters [whichItem].crtrPFab);
			newCrtr.transform.SetParent (crtrSocialAvaterMesh);
			newCrtr.transform.localScale = Vector3.one * 420;
			newCrtr.transform.localPosition = Vector3.zero;
			DataConstants.ChangeLayersRecursively (newCrtr.transform, "UI");
		}
	}

	/// <summary>
	/// Showing starts the spin, redraws the buttons and sets the game state to Pause; hiding stops
	/// the spin, calls playAgainByReset and deactivates the panel through WaitToExecute with a 0.1
	/// argument.
	/// </summary>
	public void hideShowCharacterSelectionPanel (bool toShow)
	{
		if (toShow) {
			_shouldCharacterRotate = true;
			RefreshAllButtons ();
			panelCharacterSelection.SetActive (true);
			DataPreferance.currentGameState = DataPreferance.GameState.Pause;
		} else {
			_shouldCharacterRotate = false;
			ManagerUI.instance.playAgainByReset ();
			ManagerUI.instance.WaitToExecute (0.1f, () => {
				panelCharacterSelection.SetActive (false);
			});

		}
	}

	/// <summary>
	/// Each button is first set to the locked look (dark 64,64,64 tint, shade on, social icon off),
	/// then unlocked ones are cleared. Ids 1 and 2 always take the unlocked branch, so their lock
	/// icon and price are hidden. While still locked, they get the Facebook or Twitter icon and the
	/// dark shade again.
	/// </summary>
	void RefreshAllButtons ()
	{
		for (int i = 0; i < allCharacters.Length; i++) {
			ItemButtonCrtr itemChildButton = btnContainerPanel.Find ("BtnPerCharacter_" + i).GetComponent<ItemButtonCrtr> ();

			// Shown numbers are 1-based, so id 0 reads "1".
			itemChildButton.crtrIdNumber.text = (i + 1).ToString ();
			itemChildButton.crtrPrice.text = allCharacters [i].price.ToString ();
			itemChildButton.imgSocialLike.gameObject.SetActive (false);
			itemChildButton.shadeForMesh.gameObject.SetActive (true);
			itemChildButton.imgCrtr.GetComponent<Image> ().color = new Color32 (64, 64, 64, 255);
			//show selected 
			if (selectedBtnID == i) {
				itemChildButton.imgSelectedMark.gameObject.SetActive (true);
			} else {
				itemChildButton.imgSelectedMark.gameObject.SetActive (false);
			}
			//if its unlocked, then mention it
			if (DataPreferance.getIsCrtrUnlocked (i) || i == 1 || i == 2) {
				itemChildButton.imgLock.gameObject.SetActive (false);
				itemChildButton.crtrPrice.gameObject.SetActive (false);
				itemChildButton.shadeForMesh.gameObject.SetActive (false);
				itemChildButton.imgCrtr.GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);
				//if its social then there is a catch
				if (i == 1 || i == 2) {
					if (!DataPreferance.getIsCrtrUnlocked (i)) {
						if (i == 1) {
							itemChildButton.imgSocialLike.sprite = spriteFB;
						}
						if (i == 2) {
							itemChildButton.imgSocialLike.sprite = spriteTwitter;
						}
						itemChildButton.imgSocialLike.gameObject.SetActive (true);
						itemChildButton.shadeForMesh.gameObject.SetActive (true);
						itemChildButton.imgCrtr.GetComponent<Image> ().color = new Color32 (64, 64, 64, 255);
					}
				}
			}
		}
	}

	//actual btn generating
	void GenerateAllButtons ()
	{
		// One button is cloned from the template per character; in mesh mode a prefab at scale 270
		// replaces the button's image.
		for (int i = 0; i < allCharacters.Length; i++) {
			GameObject itemChild = Instantiate (btnPerCharacter);
			itemChild.name = "BtnPerCharacter_" + i;
			ItemButtonCrtr itemChildButton = itemChild.GetComponent<ItemButtonCrtr> ();

			if (isAvaterMesh) {
				GameObject newObject = Instantiate (allCharacters [i].crtrPFab);
				newObject.transform.SetParent (itemChild.transform);
				newObject.transform.localScale = Vector3.one * 270;
				newObject.transform.localPosition = new Vector3 (0, 0, 0);
				DataConstants.ChangeLayersRecursively (newObject.transform, "UI");
				itemChildButton.imgCrtr.gameObject.SetActive (false);
			} else {
				itemChildButton.imgCrtr.sprite = allCharacters [i].crtrImage;
			}

			// The copy is needed because a C# for loop shares one i across all passes; without it,
			// every listener would see the final i, allCharacters.Length, and index out of range.
			int capturedNumber = i;
			itemChild.GetComponent<Button> ().onClick.AddListener (
				() => {
					selectedBtnID = capturedNumber;
					ManagerSound.instance.playSound (ManagerSound.button_click);

					text_crtrWeight.text = allCharacters [capturedNumber].weigth.ToString ();
					text_crtrRotationSpeed.text = allCharacters [capturedNumber].rotationSpeed.ToString ();
					setAvaterForPreview (capturedNumber);
					RefreshAllButtons ();
					// The label follows the unlock flag; the social dialog opens only for ids 1 or
					// 2 that are still locked.
					if (DataPreferance.getIsCrtrUnlocked (capturedNumber)) {
						text_MultiTask.text = "PLAY";
					} else {
						text_MultiTask.text = "BUY";
					}
					//now social link popup if social like
					if (capturedNumber == 1 && !DataPreferance.getIsCrtrUnlocked (1)) {
						//fb
						showSocialLikeDialog ("facebook", likeFacebook);
					} else if (capturedNumber == 2 && !DataPreferance.getIsCrtrUnlocked (2)) {
						//twitter
						showSocialLikeDialog ("twitter", followTwitter);
					}
				}
			);
			itemChild.SetActive (true);
			// worldPositionStays false keeps the button's local layout values, so the grid layout
			// positions it.
			itemChild.transform.SetParent (btnContainerPanel, false);
		}
		//then calculate the height and show the character
		CalcuteButtonContainerHeight (allCharacters.Length);
		// The height must be set before the scroll position is applied, so it runs last.
		StartCoroutine (ScrollRepositionTo (allCharacters.Length, DataPreferance.getCurrentCrtrId ()));
	}

	/// <summary>
	/// The string argument is unused. The dialog's go button calls this, which opens the settings'
	/// Facebook action, marks id 1 unlocked and redraws. followTwitter does the same for id 2.
	/// </summary>
	void likeFacebook (string whatHappen)
	{
		componantSettings.goToFacebookLike ();
		DataPreferance.setIsCrtrUnlocked (1, true);
		text_MultiTask.text = "PLAY";
		RefreshAllButtons ();
	}

	void followTwitter (string whatHappen)
	{
		componantSettings.goToTwitterFollow ();
		DataPreferance.setIsCrtrUnlocked (2, true);
		text_MultiTask.text = "PLAY";
		RefreshAllButtons ();
	}


	void CalcuteButtonContainerHeight (int totalElement)
	{
		RectTransform rt = btnContainerPanel.GetComponent<RectTransform> ();
		//calculating height of the container
		float cellHeight = rt.GetComponent<GridLayoutGroup> ().cellSize.y;
		float spaceHeight = rt.GetComponent<GridLayoutGroup> ().spacing.y;
		int columnCount = rt.GetComponent<GridLayoutGroup> ().constraintCount;
		// Example: cell height 200, spacing 20, 3 columns and 8 elements give 2 full rows plus 1
		// partial row. The height is 400 + 200 + 40 + 200 = 840, where the last 200 is one extra
		// cell height as padding.
		int rowCount = totalElement / columnCount;
		float containerHeight;
		int extraCellRow = 0;

		if (totalElement % columnCount != 0) {
			extraCellRow = 1;
		}
		int offsetToAdd = (int)cellHeight;

		containerHeight = (rowCount * cellHeight) + (extraCellRow * cellHeight) + (rowCount * spaceHeight) + offsetToAdd;
		//*now create the size property
		Vector2 newRectSize = rt.GetComponent<RectTransform> ().sizeDelta;
		newRectSize = new Vector2 (newRectSize.x, containerHeight);
		rt.GetComponent<RectTransform> ().sizeDelta = newRectSize;
	}

	IEnumerator ScrollRepositionTo (int totalElement, int toElement)
	{
		// Waiting one frame lets the layout take the new height before the scroll position is set.
		yield return new WaitForEndOfFrame ();
		// 1 is the top of a ScrollRect; with 10 elements, element 0 gives 1.0 and element 3 gives
		// 0.7.
		float posPercentage = (float)(1.0f - ((double)toElement / (double)totalElement));
		btnContainerScrollP.GetComponent<ScrollRect> ().verticalNormalizedPosition = posPercentage;
	}

	//social page commands

	public void showSocialLikeDialog (string which_platform, System.Action<string> callback = null)
	{
		// Any platform other than "facebook" takes the Twitter branch and previews id 2.
		StartCoroutine (ManagerUI.instance.playAnimByElmevo (0f, panelSocialLike, true));
		if (which_platform == "facebook") {
			setAvaterAccordingSocialLike (1);
			textSocialMsg.text = "Like JetBox to Unlock";
			btnSocialLIkeGo.GetComponent<Image> ().sprite = spriteSociFB;
		} else {
			setAvaterAccordingSocialLike (2);
			textSocialMsg.text = "Follow JetBox to Unlock";
			btnSocialLIkeGo.GetComponent<Image> ().sprite = spriteSociTwitter;
		}
		// Clearing first stops listeners from earlier openings from piling up, so one click runs
		// only this opening's callback.
		btnSocialLIkeGo.onClick.RemoveAllListeners ();
		btnSocialLIkeGo.onClick.AddListener (
			() => {
				ManagerSound.instance.playSound (ManagerSound.button_click);
				StartCoroutine (ManagerUI.instance.playAnimByElmevo (0f, panelSocialLike, false));
				if (callback != null) {
					callback ("clicked_yes");
				}
			}
		);
		btnSocialClose.onClick.RemoveAllListeners ();
		btnSocialClose.onClick.AddListener (
			() => {
				ManagerSound.instance.playSound (ManagerSound.button_click);
				StartCoroutine (ManagerUI.instance.playAnimByElmevo (0f, panelSocialLike, false));
			}
		);
	}

	/// <summary>
	/// Serializable so each array entry can be edited in the Inspector; price is compared with the
	/// available coin total.
	/// </summary>
	[System.Serializable]
	public struct CrtrInfo
	{
		public int price;
		public int weigth;
		public int rotationSpeed;
		public Sprite crtrImage;
		public GameObject crtrPFab;
	}

}
