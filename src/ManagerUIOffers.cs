/*
 * Runs the game-over offer panel and the revive panel. Awake caches sibling components and Start
 * hides both panels. differentOfferByCondition then walks a fixed priority chain, in which several
 * branches also need a coin flip, to pick one offer. It passes that offer's title, child name and
 * click action to showDifferentOfferDialog, which recolours the panel, shows only the matching
 * child of the offer button and rebinds the button's click handler. The revive panel drains a fill
 * bar over time; clicking revives by clearing obstacles ahead of the player with raycasts.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ManagerUIOffers : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares it. If it is still false when the revive fill bar finishes
    /// draining, animateReviveDialogAndClose hides the revive panel and shows the game-over dialog.
    /// </summary>
    public static bool isReviveByAnything = false;
    /// <summary>
    /// Set to true when the revive button is clicked in video mode; nothing here resets it.
    /// </summary>
    public static bool isUserAgreeRVideo = false;

    [Header("Offer Panel")]
    public Text offerTitle;
    /// <summary>
    /// Hidden in Start and faded in by showDifferentOfferDialog. It is faded out by
    /// differentOfferByCondition(false, ...) or by a button click when closeOnBtnClick is true.
    /// </summary>
    public GameObject panelDiffOffer;
    public GameObject inlayScreenshot;
    /// <summary>
    /// Its children are the offer graphics, looked up by name; showDifferentOfferDialog keeps only
    /// one of them active.
    /// </summary>
    public Button btnMultiOffer;

    [Header("Revive By Video/Coin")]
    public GameObject panelReviveBy;
    public Button btnRevive;

    /// <summary>
    /// These four are fetched with GetComponent in Awake, so they must sit on the same GameObject
    /// as this script for the methods that use them to work.
    /// </summary>
    ManagerUICrtrLottery componantCrtrLottery;
    ManagerUIGift componantGift;
    ManagerUIChallenges componantChallenge;
    NativeShare componantNativeShare;

    /// <summary>
    /// The same margins go to cropTexture for the preview and to ShareTextAndImageDirect for the
    /// shared image.
    /// </summary>
    int cropInTopPercent = 30;//30% from top
    int cropInBottomPercent = 10;//10% from bottom

    void Awake()
    {
        componantGift = GetComponent<ManagerUIGift>();
        componantCrtrLottery = GetComponent<ManagerUICrtrLottery>();
        componantChallenge = GetComponent<ManagerUIChallenges>();
        componantNativeShare = GetComponent<NativeShare>();
    }
    // Start is called before the first frame update
    void Start()
    {
        panelDiffOffer.SetActive(false);
        panelReviveBy.SetActive(false);
    }

    /// <summary>
    /// The screenshot inlay is filled in three steps: the cropped capture goes into child
    /// RawImage_f, the higher of the best and current score goes into highest_score_f, and then the
    /// inlay is animated in. Children are found by their exact names.
    /// </summary>
    void decorateScreechotWithUIElement()
    {
        //update screenshot image
        inlayScreenshot.transform.Find("RawImage_f").GetComponent<RawImage>().texture =
                       DataConstants.cropTexture(
                       NativeShare.screenshotTex2D,
                       cropInTopPercent, cropInBottomPercent);

        //update score text
        inlayScreenshot.transform.Find("highest_score_f").GetComponent<Text>().text = getBiggestScore().ToString();

        StartCoroutine(ManagerUI.instance.playAnimByElmevo(0f, inlayScreenshot.gameObject, true));
    }

    /// <summary>
    /// Started by the share offer's click, it shows a loading dialog, waits 0.6 seconds and then
    /// has NativeShare combine the screenshot with the score. The callback hides the dialog and
    /// shares the combined texture with the store link for the platform. On other platforms the
    /// dialog is hidden and nothing is shared.
    /// </summary>
    IEnumerator ShareAfterCombiningTexture()
    {
        ManagerUI.instance.showLoadingDialog(true, "processing...");

        yield return new WaitForSeconds(0.6f);
        componantNativeShare.GameOverShareWithCombine(NativeShare.screenshotTex2D, getBiggestScore(), (Texture2D combineTex) =>
        {
            ManagerUI.instance.showLoadingDialog(false, "DONE!");
            if (DataConstants.isAndroid())
            {
                componantNativeShare.ShareTextAndImageDirect("Check out the game\n", DataConstants.app_android_url, combineTex, cropInTopPercent, cropInBottomPercent);
            }
            else if (DataConstants.isIOS())
            {
                componantNativeShare.ShareTextAndImageDirect("Check out the game\n", DataConstants.app_ios_url, combineTex, cropInTopPercent, cropInBottomPercent);
            }
        });
    }

    /// <summary>
    /// For example, a stored best of 120 and a current score of 150 give 150; a tie keeps the
    /// stored value.
    /// </summary>
    int getBiggestScore()
    {
        int bestScore = DataPreferance.getBestScore(DataPreferance.getGameModeID());
        if (bestScore < ManagerUIScore.currentScore)
        {
            bestScore = ManagerUIScore.currentScore;
        }
        return bestScore;
    }

    /// <summary>
    /// Each showing adds 1 to the counter and a click on the rate button adds 99. A click therefore
    /// ends the offer for good, and an ignored offer stops after 50 showings.
    /// </summary>
    public bool isRateUsConditionMeet()
    {
        if (DataPreferance.NumOfTimesRateUsDialogShown() < 50 && DataConstants.hasInternet()
            && componantChallenge.getCurrentChallengeNumber() > 7 && componantChallenge.isChallengeCompletelyWin())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// With isShow false, the method only fades the panel out. Otherwise, any panelPositionY other
    /// than -1 replaces the panel's local y, and the first branch that passes chooses the offer.
    /// Branches that also test Random.Range(0, 2) pass only half the time, so a met condition can
    /// still fall through to the next branch. The final else ensures that some offer is shown.
    /// </summary>
    public void differentOfferByCondition(bool isShow, float panelPositionY)
    {
        if (!isShow)
        {
            StartCoroutine(ManagerUI.instance.playAnimByElmevo(0.2f, panelDiffOffer, false));
            return;
        }

        if (panelPositionY != -1f)
        {
            Vector3 pos = panelDiffOffer.transform.localPosition;
            pos.y = panelPositionY; panelDiffOffer.transform.localPosition = pos;
        }

        // This needs the same challenge test as rate-us, on Android or iOS only, and has no
        // internet check.
        bool is_Share = (DataConstants.isAndroid() || DataConstants.isIOS())
            && componantChallenge.getCurrentChallengeNumber() > 7 && componantChallenge.isChallengeCompletelyWin();
        // The test is strict: a coin total exactly equal to lotteryPrice does not qualify.
        bool is_WinPrize = DataPreferance.getAvailableTotalCoin() > ManagerUICrtrLottery.lotteryPrice && componantCrtrLottery.isUnlockedCharacterAvailable();
        bool is_FreeCoin = componantGift.isEligibleForHourlyGift();
        bool is_VidepCoin = Ads0Manager.instance.isRVideoReady();
        bool is_InviteFriend = DataConstants.isAndroid() || DataConstants.isIOS() || DataConstants.isTizen();

        //=======================================

        //0. Rate US
        if (isRateUsConditionMeet() && UnityEngine.Random.Range(0, 2) == 0)
        {
            // The showing is counted when the offer is shown, not when it is clicked.
            DataPreferance.AddNumOfTimesRateUsDialogShown(1);
            showDifferentOfferDialog("PLEASE RATE US", "img_rate_us", false, (string yes) =>
            {
                ManagerSound.instance.playSound(ManagerSound.button_click);

                DataPreferance.AddNumOfTimesRateUsDialogShown(99);
                // Defaults to the iOS link; only Android and Tizen override it, so any other
                // platform opens the iOS URL.
                string rateUsURI = DataConstants.app_ios_url;
                if (DataConstants.isAndroid())
                    rateUsURI = DataConstants.app_android_url;
                if (DataConstants.isTizen())
                    rateUsURI = DataConstants.app_tizen_url;

                Application.OpenURL(rateUsURI);
            });
        }

        //1. Share App
        else if (is_Share)
        {
            // Fills the inlay before the dialog activates it as the button's child.
            decorateScreechotWithUIElement();
            showDifferentOfferDialog("SHARE IMAGE", "inlay_screenshoot", false, (string yes) =>
            {
                StartCoroutine(ShareAfterCombiningTexture());
            });
        }

        //2. Win Host Prize
        else if (is_WinPrize && UnityEngine.Random.Range(0, 2) == 0)
        {
            showDifferentOfferDialog("WIN A PRIZE", "img_win_prize", true, (string yes) =>
            {
                componantCrtrLottery.hideShowCharacterWinPanel(true);
            });
        }

        //3. Free Coin
        else if (is_FreeCoin)
        {
            showDifferentOfferDialog("FREE COIN", "img_free_coin", true, (string yes) =>
            {
                componantGift.ShowGiftHourlyPanel(25, 5);
            });
        }

        //4. RVideo Coin
        else if (is_VidepCoin && UnityEngine.Random.Range(0, 2) == 0)
        {
            showDifferentOfferDialog("VIDEO COIN", "img_video_coin", true, (string yes) =>
            {
                // Readiness is checked again at click time because the panel stays open after
                // is_VidepCoin was computed.
                if (!Ads0Manager.instance.isRVideoReady())
                {
                    ManagerUI.instance.showAnyDialogMsg("Video Coin", "Please check your internet connection!", null);
                }
                else
                {
                    // The reward panel opens only when the video was watched to its end.
                    Ads0Manager.instance.ShowRewardedVideo((bool isCompleted) =>
                    {
                        if (isCompleted)
                            componantGift.ShowGiftHourlyPanel(40, 5);
                    });
                }
            });
        }

        //5. Invite Friend
        else if (is_InviteFriend && UnityEngine.Random.Range(0, 2) == 0)
        {
            showDifferentOfferDialog("INVITE FRIENDS", "img_invite_friend", false, (string yes) =>
            {
                ManagerSound.instance.playSound(ManagerSound.camera_click);
                componantNativeShare.panelInviteFriends.SetActive(true);
            });
        }

        //6. Check More Games
        else if (UnityEngine.Random.Range(0, 2) == 0)
        {
            showDifferentOfferDialog("MORE GAMES", "img_more_games", false, (string yes) =>
            {
                if (DataConstants.hasInternet())
                {
                    DataConstants.getMoreGames();
                }
                else
                {
                    ManagerUI.instance.showAnyDialogMsg("MORE GAMES!", "Please check your internet connection!", null);
                }
            });
        }

        //7. Check Time for Next Hourly Gift
        else
        {
            // Starts the countdown shown by the text_next_gift child. This branch is reached when
            // every earlier branch failed its condition or its coin flip.
            componantGift.StartOrStopGiftTimngElp(true);
            showDifferentOfferDialog("NEXT GIFT IN", "text_next_gift", false, (string yes) =>
            {
                //Do Nothing
            });
        }
    }

    public void showDifferentOfferDialog(string offer_title,
       string objectToShow, bool closeOnBtnClick, System.Action<string> callback = null)
    {
        StartCoroutine(ManagerUI.instance.playAnimByElmevo(0.2f, panelDiffOffer, true));
        offerTitle.text = offer_title;

        // One random index picks a matching pair from the two colour arrays. The panel and the
        // button get the strings with dd and aa appended before conversion.
        int colorPos = Random.Range(0, DataConstants.GOverBGColors.Length);
        offerTitle.color = DataConstants.convertToColor(DataConstants.GOverTextColors[colorPos]);
        panelDiffOffer.GetComponent<Image>().color = DataConstants.convertToColor(DataConstants.GOverBGColors[colorPos] + "dd");
        btnMultiOffer.GetComponent<Image>().color = DataConstants.convertToColor(DataConstants.GOverTextColors[colorPos] + "aa");
        // Re-enabled on every call because the next-gift, invite and screenshot offers disable it,
        // and that would otherwise carry into the next offer.
        Image imageComponant = btnMultiOffer.GetComponent<Image>(); imageComponant.enabled = true;

        // Activates the child whose name matches objectToShow, ignoring case, and deactivates
        // every other child; if no name matches, all children are hidden.
        foreach (Transform eachChild in btnMultiOffer.transform)
        {
            if (eachChild.name.Equals(objectToShow, System.StringComparison.OrdinalIgnoreCase))
            {
                eachChild.gameObject.SetActive(true);

                if (objectToShow.Equals("text_next_gift", System.StringComparison.OrdinalIgnoreCase))
                {
                    imageComponant.enabled = false;

                    // Resets AnimState to 0 only while the button's own GameObject is active.
                    Animator anim = btnMultiOffer.GetComponent<Animator>();
                    if (anim.gameObject.activeSelf)
                        anim.SetInteger("AnimState", 0);
                }

                if (objectToShow.Equals("img_invite_friend", System.StringComparison.OrdinalIgnoreCase)) { imageComponant.enabled = false; }
                if (objectToShow.Equals("inlay_screenshoot", System.StringComparison.OrdinalIgnoreCase)) { imageComponant.enabled = false; }

            }
            else
            {
                eachChild.gameObject.SetActive(false);
            }
        }

        // Clearing first stops repeated showings from stacking handlers; without it, one click
        // would also run the actions of earlier offers.
        btnMultiOffer.onClick.RemoveAllListeners();
        btnMultiOffer.onClick.AddListener(() =>
        {
            ManagerSound.instance.playSound(ManagerSound.button_click);
            if (closeOnBtnClick)
                StartCoroutine(ManagerUI.instance.playAnimByElmevo(0f, panelDiffOffer, false));
            // Passes "clicked_yes", which none of the callbacks in this class read.
            if (callback != null) { callback("clicked_yes"); }
        });
    }

    /// <summary>
    /// Toggles the video or coin option child, starts a two-second drain of the fill bar and
    /// rebinds the button. In coin mode a click subtracts requiredCoin, refreshes the score UI and
    /// revives. In video mode it sets isUserAgreeRVideo and revives. Either way it then hides the
    /// panel.
    /// </summary>
    void showReviveByDialog(bool isByVideo_or_Coin, int requiredCoin)
    {
        panelReviveBy.SetActive(true);
        if (isByVideo_or_Coin)
        {
            ////By Using RVideo
            btnRevive.transform.Find("bg_love/option_video").gameObject.SetActive(true);
            btnRevive.transform.Find("bg_love/option_coin").gameObject.SetActive(false);
        }
        else
        {
            ////By Using Coin
            btnRevive.transform.Find("bg_love/option_video").gameObject.SetActive(false);
            btnRevive.transform.Find("bg_love/option_coin").gameObject.SetActive(true);
        }

        // A click does not stop this coroutine. When the drain ends, the coroutine checks
        // isReviveByAnything to decide whether to show the game-over dialog.
        StartCoroutine(animateReviveDialogAndClose(0f, 2f));
        btnRevive.onClick.RemoveAllListeners();
        btnRevive.onClick.AddListener(() =>
        {
            if (isByVideo_or_Coin)
            {
                ////By Using Video                
                isUserAgreeRVideo = true;
                rewardedRevive();
            }
            else
            {
                ////By Using Coin
                DataPreferance.subtractFromAvailableCoin(requiredCoin);
                ManagerUIScore.instance.RefreshAllUIScore();
                rewardedRevive();
            }
            panelReviveBy.SetActive(false);
        });
    }

    /// <summary>
    /// A revive here consists only of clearing the obstacles ahead of the player.
    /// </summary>
    public void rewardedRevive()
    {
        clearObstaclesByRay();
    }

    /// <summary>
    /// Casts two 20-unit rays along world +z from the player's x and z, at heights 0.4 and 0.7.
    /// Each hit collider whose tag is not the player tag has its GameObject deactivated; an object
    /// hit by both rays is simply deactivated twice.
    /// </summary>
    void clearObstaclesByRay()
    {
        float distance = 20f;
        Vector3 playerPosition = ManagerPlayerJump.playerPosition;
        playerPosition.y = 0.4f; //for 2D
        Vector3 playerPosition2 = ManagerPlayerJump.playerPosition;
        playerPosition2.y = 0.7f; //for 3D

        // Only the lower ray is drawn for debugging.
        Debug.DrawRay(playerPosition, Vector3.forward * distance, Color.red);
        var firstHits = Physics.RaycastAll(playerPosition, Vector3.forward, distance);
        var secondHits = Physics.RaycastAll(playerPosition2, Vector3.forward, distance);
        var queryHits = firstHits.Concat(secondHits);
        foreach (var hit in queryHits)
        {
            if (hit.collider.tag != DataConstants.PlayerTag)
            {
                hit.collider.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// SmoothDamp updates velocity by ref, so its speed carries across frames. Starting at 0 with
    /// totalTime 2, the fill eases from 1 toward 0 over roughly two seconds, and the loop exits
    /// once the value reaches 0.01 or lower, one step per frame.
    /// </summary>
    IEnumerator animateReviveDialogAndClose(float velocity, float totalTime)
    {
        Image imgFill = btnRevive.transform.Find("img_fill").GetComponent<Image>();

        float startValue = 1f, endValue = 0f;
        while (startValue > 0.01f)
        {
            startValue = Mathf.SmoothDamp(startValue, endValue,
                                           ref velocity, totalTime);
            imgFill.fillAmount = startValue;
            yield return null;
        }

        if (!isReviveByAnything)
        {
            panelReviveBy.SetActive(false);
            ManagerUI.instance.ShowOrHideGameOverDialog(true);
        }
    }


}
