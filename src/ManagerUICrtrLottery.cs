/*
 * Sells a random locked character for lotteryPrice coins. hideShowCharacterWinPanel(true) checks
 * that a locked character exists and that coins suffice, then takes the coins and unlocks a random
 * locked id. It refreshes the score texts and shows that character as a mesh or an image. The play
 * button then makes the won id current through the ManagerUICrtrSelection that Awake finds on the
 * same GameObject, and closes the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "win a prize" offer: spends coins on a random locked character and offers to play it.
/// </summary>
public class ManagerUICrtrLottery : MonoBehaviour {
	// The offer appears only above this many coins.
	public const int lotteryPrice = 200;

	public GameObject panelCharecterWin;
	public Image crtrWinImage;
	public Transform crtrWinMesh;
	public Button btnPlayWonCrtr;

	ManagerUICrtrSelection componantCrtrSelection;
	int wonCrtrId;

	void Awake () {
		componantCrtrSelection = GetComponent<ManagerUICrtrSelection> ();
	}

	void Start () {
		panelCharecterWin.SetActive (false);
		btnPlayWonCrtr.onClick.AddListener (() => {
			ManagerSound.instance.playSound (ManagerSound.button_click);
			DataPreferance.setCurrentCrtrId (wonCrtrId);
			componantCrtrSelection.CrtrChangedHappendExplicitly ();
			hideShowCharacterWinPanel (false);
		});
	}

	List<int> getLockedCharacters () {
		List<int> locked = new List<int> ();
		for (int i = 0; i < componantCrtrSelection.getAllCharactersCount (); i++) {
			if (!DataPreferance.getIsCrtrUnlocked (i)) locked.Add (i);
		}
		return locked;
	}

	public bool isUnlockedCharacterAvailable () {
		return getLockedCharacters ().Count > 0;
	}

	public void hideShowCharacterWinPanel (bool toShow) {
		if (!toShow) {
			panelCharecterWin.SetActive (false);
			return;
		}
		List<int> locked = getLockedCharacters ();
		// With no locked character or too few coins it returns without a word and the panel stays
		// as it was; with exactly 200 coins the draw still goes ahead and leaves 0.
		if (locked.Count == 0 || DataPreferance.getAvailableTotalCoin () < lotteryPrice) return;

		DataPreferance.subtractFromAvailableCoin (lotteryPrice);
		// The int overload of Random.Range leaves out its upper bound, so each index of locked can
		// come out.
		wonCrtrId = locked[Random.Range (0, locked.Count)];
		DataPreferance.setIsCrtrUnlocked (wonCrtrId, true);
		ManagerUIScore.instance.RefreshAllUIScore ();

		if (ManagerUI.instance.isAvaterMeshType ()) {
			// Meshes left from an earlier draw are removed first so only the new character shows.
			foreach (Transform child in crtrWinMesh) {
				Destroy (child.gameObject);
			}
			GameObject newCrtr = Instantiate (ManagerUI.instance.getCurrentCrtrPFab (wonCrtrId));
			newCrtr.transform.SetParent (crtrWinMesh);
			newCrtr.transform.localScale = Vector3.one * 420;
			newCrtr.transform.localPosition = Vector3.zero;
			DataConstants.ChangeLayersRecursively (newCrtr.transform, "UI");
		} else {
			crtrWinImage.sprite = ManagerUI.instance.getCurrentCrtrImage (wonCrtrId);
		}
		crtrWinMesh.gameObject.SetActive (ManagerUI.instance.isAvaterMeshType ());
		crtrWinImage.gameObject.SetActive (!ManagerUI.instance.isAvaterMeshType ());
		panelCharecterWin.SetActive (true);
	}
}
