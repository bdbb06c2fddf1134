/*
 * Holds the text and image references of one gift button, with no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemButtonGift : MonoBehaviour {
	public Text giftDayNumber;
	public Text giftValue;

	public Image imgGift;
	public Image imgBgAnimation;
	public Image imgCollectedTick;
	public Image imgCollectedShade;
	public Image imgSelectedMark;
}
