/*
 * Holds the text and image references of one item button, with no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemButtonCrtr : MonoBehaviour {
	public Text crtrIdNumber;
	public Text crtrPrice;

	public Image imgCrtr;
	public Image imgLock;
	public Image imgSelectedMark;
	public Image imgSocialLike;
	public Image shadeForMesh;
}
