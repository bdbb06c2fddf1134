/*
 * Runs the gift flows on the home screen: a daily gift picked from a configured list of days, and
 * a timed "hourly" chest whose value grows with taps. Eligibility comes from next-allowed times
 * and a collected-day counter kept in PlayerPrefs. Opening or resuming the app shows the daily
 * list when it is due. Coins are taken from the shared ObjectPooler and scattered by FineTween,
 * then flown to the total-coin image before ManagerUIScore adds the reward. Collecting saves the
 * next allowed time, and for the hourly gift it restarts the countdown shown on the home button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ManagerUIGift : MonoBehaviour
{
    public GameObject splash_white;

    [Header("Home Gift")]
    public Button btnHome_gift;
    public Text nextGiftTimeHome;
    public Text nextGiftTimeGOver;

    [Header("Panel Gift Hourly")]
    public GameObject panelGiftHourly;

    public Text textHourlyGift;
    public Button btnGiftGetHourly;
    public GameObject hourlyChestBox;
    public GameObject coinBlastParticle;

    [Header("Panel Gift Daily")]
    public GameObject panelGiftDaily;

    public Text textDailyGift;
    public Button btnGiftGetDaily;

    [Header("Panel Gift List")]
    public GameObject panelGiftList;

    public RectTransform panelBtnHolder;
    public GameObject giftSelectionButton;
    public Material matUnlockedShade;

    public Button btnCollectGift;

    [Header("Gift Items")] 
        public Sprite bgCommon;
        public Sprite bgSpecial;
        public Sprite selectedMark;
          /// <summary>
          /// One entry per day of the daily list, in order; the collected-day counter indexes into
          /// this array.
          /// </summary>
          [SerializeField] private GiftInfo[] allGifts;

        [Serializable]
        public struct GiftInfo
        {
            public int giftValue;
            public Sprite giftImage;
            public bool isSpecialBG;
        }

        /// <summary>
        /// Backgrounds for special gift days are picked at random from these colours each time the
        /// list is built.
        /// </summary>
        Color32[] colorArrayGiftBg = new Color32[]
        {
            new Color32(16, 165, 4, 255), new Color32(143, 4, 165, 255), new Color32(165, 4, 4, 255),
            new Color32(9, 4, 165, 255), new Color32(239, 255, 0, 255)
        };


        private float speed = 2f;
        /// <summary>
        /// The pulsing mark of the gift that is due today; GenerateGiftList assigns it and
        /// LateUpdate animates its alpha.
        /// </summary>
        private Image dueDateSelectionImage;

        private bool _shouldObjectUpdate = false; // To manage LateUpdate() invoke on/off

        private ParticleSystem coinBlastPtSystem;


    private void OnEnable()
    {
        // The eligibility check also clears the first-time flag, so the list never appears on the
        // very first enable.
        if (isEligibleForDailyGift())
        {
            hideShowGiftListPanel(true);
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // pauseStatus is false when the app comes back to the foreground, so a daily gift that
        // came due while paused is offered on resume.
        if (!pauseStatus)
        {
            if (isEligibleForDailyGift())
            {
                hideShowGiftListPanel(true);
            }
        }
    }

    void Start()
    {
        coinBlastPtSystem = coinBlastParticle.GetComponent<ParticleSystem>();

        btnHome_gift.onClick.AddListener(() =>
        {
            ManagerSound.instance.playSound(ManagerSound.button_click);

            if (isEligibleForHourlyGift())
            {
                // With base 10, total 30 and step 5, it takes four taps to reach 30
                // (10→15→20→25→30); the fifth tap scatters the coins and the sixth collects them.
                ShowGiftHourlyPanel(30, 5);
            }
            else
            {
                ManagerUI.instance.showAnyDialogMsg("Gift Box",
                    "Not Ready, please try after a while");
            }
        });

        btnCollectGift.onClick.AddListener(() =>
        {
            ManagerSound.instance.playSound(ManagerSound.button_click);

            ManagerSound.instance.playSound(ManagerSound.firework_gift);

            panelGiftDaily.SetActive(true);

            hideShowGiftListPanel(false);

            // Coins must be generated here because the daily collect button below does nothing
            // until GiftCoinList has items.
            StartCoroutine(generateGiftCoin());
        });

        btnGiftGetDaily.onClick.AddListener(() =>
        {
            ManagerSound.instance.playSound(ManagerSound.button_click);

            if (GiftCoinList.Count > 0)
            {
                StartCoroutine(getGiftCoin(false));

                // Hiding the button right away stops a second tap from starting another collection
                // on the same coins.
                btnGiftGetDaily.gameObject.SetActive(false);
            }
        });

        btnGiftGetHourly.onClick.AddListener(() =>
        {
            ManagerSound.instance.playSound(ManagerSound.button_click);

            // The +1 lets the last step land exactly on the total: at 25 with total 30, 26 < 30
            // still steps to 30, while at 30, 31 < 30 fails and moves on to the coins.
            if (hourlyBaseCoin + 1 < totalCoinToAdd)
            {
                StartCoroutine(GiftIncreaserHourly());
            }
            else
            {
                if (GiftCoinList.Count > 0)
                {
                    StartCoroutine(getGiftCoin(true));

                    btnGiftGetHourly.gameObject.SetActive(false);
                }
                else if (!splash_white.activeSelf)
                {
                    StartCoroutine(generateGiftCoin());
                }
            }
        });
    }

    private void LateUpdate()
    {
        if ((_shouldObjectUpdate && dueDateSelectionImage != null))
        {
               // PingPong over Time.time * 2 moves alpha 0→1 in half a second and back, so the
               // mark blinks once per second.
               dueDateSelectionImage.color = new Color(1, 1, 1, Mathf.PingPong(
                                                              Time.time * speed,
                                                              1f));
        }
    }
    
    public void hideShowGiftListPanel(bool toShow)
    {
        if (toShow)
        {
            _shouldObjectUpdate = true;
            // The list is rebuilt on every show so the ticks and the marked day match the saved
            // counter.
            GenerateGiftList();
            panelGiftList.SetActive(true);
            btnGiftGetDaily.gameObject.SetActive(true);
        }
        else
        {
            _shouldObjectUpdate = false;
            panelGiftList.SetActive(false);
        }
    }

    int hourlyBaseCoin = 10;
    int totalCoinToAdd = 25;
    int addToEachStep = 5;

    public void ShowGiftHourlyPanel(int totalCoin, int addEachStep)
    {
        // The base always restarts at 10 whatever arguments are passed, so the tap count depends
        // only on totalCoin and addEachStep.
        hourlyBaseCoin = 10;
        totalCoinToAdd = totalCoin;
        addToEachStep = addEachStep;

        textHourlyGift.text = hourlyBaseCoin.ToString();
        hourlyChestBox.SetActive(true);

        panelGiftHourly.SetActive(true);
        btnGiftGetHourly.gameObject.SetActive(true);
    }

   
    IEnumerator GiftIncreaserHourly()
    {
        coinBlastPtSystem.Play();

        float animTime = 0.2f;

        // The text shrinks to zero, the number is updated while it is hidden, and then it scales
        // back to full size, so the change is masked by the tween.
        textHourlyGift.GetComponent<FineTween>().doScale(Vector3.zero,
                                                                           new Vector3(1.5f, 1.5f, 0f), animTime,
                                                                           0f, Util_Easing.Ease.EaseOutSine, false);
        hourlyBaseCoin += addToEachStep;
        yield return new WaitForSeconds(animTime);

        textHourlyGift.text = hourlyBaseCoin.ToString();

        textHourlyGift.GetComponent<FineTween>().doScale(Vector3.zero,
                                                                           new Vector3(1f, 1f, 0f), animTime,
                                                                           0f, Util_Easing.Ease.EaseOutSine, false);
    }
    
    private void GenerateGiftList()
    {
        for (int i = 0; i < allGifts.Length; i++)
        {
            GameObject temp = Instantiate(giftSelectionButton);
            temp.name = "BtnGift_" + i;

            var compItem = temp.GetComponent<ItemButtonGift>();
            compItem.gameObject.SetActive(true);
            compItem.giftDayNumber.text = "DAY " + (i + 1);
            compItem.giftValue.text = allGifts[i].giftValue.ToString();
            compItem.imgGift.gameObject.GetComponent<Image>().sprite = allGifts[i].giftImage;
            compItem
                .imgSelectedMark.GetComponent<Image>().color = new Color32(255, 255, 255, 40);

            compItem
                .imgBgAnimation.gameObject.SetActive(false);

            // With two days collected (count 2), days 1 and 2 (i = 0, 1) get the tick and shade,
            // day 3 (i = 2) is handled below as today's gift, and days 4 and later stay plain.
            if (getHowManyDailyGiftCollected() < i)
            {
                compItem.imgCollectedTick.gameObject.SetActive(false);
                compItem.imgCollectedShade.gameObject.SetActive(false);
            }
            else
            {
                compItem.imgCollectedTick.gameObject.SetActive(true);
                compItem.imgCollectedShade.gameObject.SetActive(true);
            }

            // This case overrides the tick set just above, because the due day counts as not
            // collected yet.
            if (getHowManyDailyGiftCollected() == i)
            {
                compItem.imgCollectedTick.gameObject.SetActive(false);
                compItem.imgCollectedShade.gameObject.SetActive(false);


                dueDateSelectionImage = compItem.imgSelectedMark.GetComponent<Image>();
                // Only the last matching button keeps the pulse, since dueDateSelectionImage holds
                // a single image.
                _shouldObjectUpdate = true;

                if (allGifts[i].isSpecialBG)
                {
                    compItem
                        .giftValue.gameObject.SetActive(false);

                    compItem
                        .imgBgAnimation.gameObject.SetActive(true);
                    compItem
                        .imgBgAnimation.GetComponent<Image>().color = colorArrayGiftBg[
                        Random.Range(0, colorArrayGiftBg.Length)];
                }
            }
            else
            {
                if (allGifts[i].isSpecialBG)
                {
                    // Future special days get an orange mark instead of the faint default; special
                    // days already collected keep the faint one.
                    if (getHowManyDailyGiftCollected() < i)
                    {
                        compItem
                            .imgSelectedMark.GetComponent<Image>().color = new Color32(255, 144, 0, 255);
                    }

                    compItem
                        .giftValue.gameObject.SetActive(false);

                    compItem
                        .imgBgAnimation.gameObject.SetActive(true);
                    compItem
                        .imgBgAnimation.GetComponent<Image>().color = colorArrayGiftBg[
                        Random.Range(0, colorArrayGiftBg.Length)];
                }
            }

            // remove previous same item
            var exisitingPrev = panelBtnHolder.transform.Find(temp.name);
            // Buttons are named by index, so removing the old child with the same name keeps
            // rebuilds from stacking duplicates. The lookup runs before the new button is
            // parented, so it cannot find itself.
            if (exisitingPrev != null)
            {
                Destroy(exisitingPrev.gameObject);
            }

            temp.transform.SetParent(panelBtnHolder, false);
        }
    }


    private List<GameObject> GiftCoinList = new List<GameObject>();
    /// <summary>
    /// Computed once when the component is created and never saved, so until an hourly time is
    /// stored, the hourly gift becomes available one minute after the component is created in each
    /// session.
    /// </summary>
    string firstDynamicTime = System.DateTime.Now.AddMinutes(1).ToBinary().ToString();


    IEnumerator generateGiftCoin()
    {
        splash_white.SetActive(true);
        yield return DataConstants.delayP1s;
        splash_white.SetActive(false);

        hourlyChestBox.SetActive(false);
        // The counter is clamped, so once every day has been collected this keeps showing the last
        // gift's value.
        textDailyGift.text = allGifts[getHowManyDailyGiftCollected()].giftValue.ToString();

        // Clearing first means only this batch is flown away by getGiftCoin.
        GiftCoinList.Clear();
        for (int i = 0; i < 20; i++)
        {
            Vector3 worldPos = new Vector3(
                Random.Range(-1.8f, 1.8f),
                Random.Range(-1.8f, 1.8f), 25);

            GameObject temp = ObjectPooler.instance.GetPooledObjectModified("tag_coin_tween",
                                                        Vector3.zero,
                                                        Vector3.zero);
            temp.name = "GiftCoin_" + i;
            temp.layer = LayerMask.NameToLayer("UI");
            temp.GetComponent<FineTween>().doMove(Vector3.zero,
                                                                worldPos, 0.5f,
                                                                0f, Util_Easing.Ease.EaseInOutSine, false);
            // The second FineTween on each coin adds a small 0.3-unit upward drift after a random
            // 0.1–0.8 s delay, so the coins do not move in step.
            temp.GetComponents<FineTween>()[1].doMove(worldPos,
                                                                worldPos + Vector3.up * 0.3f, 0.5f,
                                                                Random.Range(0.1f, 0.8f), Util_Easing.Ease.EaseInOutSine, true);
            GiftCoinList.Add(temp);
        }
    }

    IEnumerator getGiftCoin(bool isHourly)
    {
        float animTime = 0.8f;

        for (int i = 0; i < GiftCoinList.Count; i++)
        {
            GiftCoinList[i].SetActive(true);
            // The drift is switched off so it does not fight the flight tween that follows.
            GiftCoinList[i].GetComponents<FineTween>()[1].isMoveEnable = false;
            GiftCoinList[i].GetComponent<FineTween>().doMove(Vector3.zero, ManagerUIScore.worldPosOfTotalCoinImage,
                                                                               animTime,
                                                                               0.0f, Util_Easing.Ease.EaseInOutSine, false, Util_Easing.Ease.EaseInOutSine,
                (theObject) => { theObject.SetActive(false); });
            // Each coin leaves after the one before it, so 20 coins finish about 20 delays after
            // the first one starts.
            yield return DataConstants.delayP02s;

        }

        if (isHourly)
        {
            ManagerUIScore.instance.addToTotalCoinWithAnim(totalCoinToAdd);
            setTime_nextHourlyGift();
            StartOrStopGiftTimngElp(true);
        }
        else
        {
            // The reward is read before setHowManyDailyGiftCollected advances the counter; the
            // other order would pay the next day's value.
            ManagerUIScore.instance.addToTotalCoinWithAnim(
                allGifts[getHowManyDailyGiftCollected()].giftValue);

            setTime_nextDailyGift();
            setHowManyDailyGiftCollected();
        }

        // Waiting for the last flight plus one second before closing the panels lets the coins and
        // the score animation finish on screen.
        yield return new WaitForSeconds(animTime + 1f);
        panelGiftDaily.SetActive(false);
        panelGiftHourly.SetActive(false);
        ManagerSound.instance.stopSound(ManagerSound.firework_gift);
        yield return DataConstants.delay3s;
        // Emptying the list is what makes the collect buttons do nothing until coins are generated
        // again.
        GiftCoinList.Clear();
    }

    //***************************
    //*** PVP Coins
    //***************************

    public void showCoinCreateAndCollect(int howManyCoin)
    {
        StartCoroutine(RoutineCreateAndCollect(howManyCoin));
    }

    IEnumerator RoutineCreateAndCollect(int howManyCoin)
    {
        float animTime = 0.8f;

        // A count of 0 gives an empty array and the routine only waits. A negative count throws
        // when the array is created, before any coin is taken from the pool.
        GameObject[] tempGOArray = new GameObject[howManyCoin];

        for (int i = 0; i < howManyCoin; i++)
        {
            Vector3 worldPos = new Vector3(
                Random.Range(-1.8f, 1.8f),
                Random.Range(-1.8f, 1.8f), 25);

            GameObject temp = ObjectPooler.instance.GetPooledObjectModified("tag_coin_tween",
                                                        Vector3.zero,
                                                        Vector3.zero);
            temp.name = "GiftCoin_" + i;
            temp.layer = LayerMask.NameToLayer("UI");
            temp.GetComponent<FineTween>().doMove(Vector3.zero,
                                                                worldPos, 0.5f,
                                                                0f, Util_Easing.Ease.EaseInOutSine, false);

            tempGOArray[i] = temp;
        }
        
        // The coins only fan out here, with no drift tween, and then all fly to the coin image
        // after the same 0.8 s pause as a flight.
        yield return new WaitForSeconds(animTime);

        foreach (var child in tempGOArray)
        {
            child.GetComponent<FineTween>().doMove(Vector3.zero, ManagerUIScore.worldPosOfTotalCoinImage,
                                                 animTime,
                                                                               0.0f, Util_Easing.Ease.EaseInOutSine, false, Util_Easing.Ease.EaseInOutSine,
                (theObject) => { theObject.SetActive(false); });
            yield return DataConstants.delayP02s;
        }
    }


    //***************************
    //*** Gift timer and collection
    //***************************
    public bool isEligibleForDailyGift()
    {
        // PlayerPrefs returns 0 for a missing key, so the first call on a fresh install records
        // the flag and reports not eligible.
        if (isFirstTime())
        {
            isFirstTime(false);
            return false;
        }
        return (allGifts.Length > getHowManyDailyGiftCollected())
                            &&
                            (remainingTimeCalculator(getTime_nextDailyGift()).TotalSeconds < 0);
    }


    public bool isEligibleForHourlyGift()
    {
        // Eligible once the saved time, or the session default when none is saved, is in the past.
        return remainingTimeCalculator(getTime_nextHourlyGift()).TotalSeconds < 0;
    }
    public TimeSpan remainingTimeCalculator(string savedTimeInString)
    {
        // The string must hold a number written by DateTime.ToBinary; anything else makes
        // Convert.ToInt64 throw. The result is positive while the stored moment is still ahead of
        // now.
        DateTime storedDate = DateTime.FromBinary(Convert.ToInt64(savedTimeInString));

        return storedDate.Subtract(DateTime.Now);
    }

    //**** timer 

    IEnumerator ienumerGiftTimeElp;
    /// <summary>
    /// Stopping the stored routine before starting a new one keeps at most one countdown writing to
    /// the labels.
    /// </summary>
    public void StartOrStopGiftTimngElp(bool isStart_or_stop)
    {
        if (isStart_or_stop)
        {
            if (ienumerGiftTimeElp != null)
            {
                StopCoroutine(ienumerGiftTimeElp);
            }

            ienumerGiftTimeElp = RoutineShowGiftTime();
            StartCoroutine(ienumerGiftTimeElp);
        }
        else
        {
            if (ienumerGiftTimeElp != null)
            {
                StopCoroutine(ienumerGiftTimeElp);
            }
        }
    }


    IEnumerator RoutineShowGiftTime()
    {
        // The button's highlight background is hidden while counting down and shown again once the
        // gift is ready.
        Transform BgGift = btnHome_gift.transform.Find("img_bg");
        BgGift.gameObject.SetActive(false);

        TimeSpan nextGiftElp = new TimeSpan();
        do
        {
            nextGiftElp = remainingTimeCalculator(getTime_nextHourlyGift());

            // Hours are not shown; with the six-minute hourly interval the hour part is 0.
            string remTime = string.Format("00:{0}:{1}",
                                              nextGiftElp.Minutes.ToString("00"), nextGiftElp.Seconds.ToString("00"));

            nextGiftTimeGOver.text = remTime;

            nextGiftTimeHome.text = remTime;

            yield return DataConstants.delayR1s;
        } while (nextGiftElp.TotalSeconds > 0);

        nextGiftTimeGOver.text = string.Format("next run");
        nextGiftTimeHome.text = "Ready";

        BgGift.gameObject.SetActive(true);
    }

    //**** limitation
    public void setHowManyDailyGiftCollected()
    {
        int oldSaved = PlayerPrefs.GetInt("daily_gift_collected", 0);
        // The counter keeps growing past the list length; the getter below does the clamping.
        PlayerPrefs.SetInt("daily_gift_collected", oldSaved + 1);
    }

    public int getHowManyDailyGiftCollected()
    {
        int howManyCollected = PlayerPrefs.GetInt("daily_gift_collected", 0);

        // With 7 gifts and a saved count of 9 this returns 6, so after the last day the daily gift
        // keeps repeating the final entry.
        if (howManyCollected < allGifts.Length-1)
        {
            return howManyCollected;
        }

        return allGifts.Length - 1;//return last element with max coin
    }

    public void isFirstTime(bool theValue)
    {
        // The stored value is inverted: 0 means first time still pending and 1 means it has
        // passed.
        PlayerPrefs.SetInt("first_time_for_daily_gift", theValue ? 0 : 1);
    }

    public bool isFirstTime()
    {
        return PlayerPrefs.GetInt("first_time_for_daily_gift") == 0;
    }

    //**** Time

    public void setTime_nextDailyGift()
    {
        // Today plus 24 hours is next local midnight, so the next daily gift becomes due at
        // midnight, not 24 hours after collection.
        PlayerPrefs.SetString("daily_gift_time",
                                    DateTime.Today.AddHours(24)  //add daily gift time
                                        .ToBinary().ToString());
    }

    public string getTime_nextDailyGift()
    {
        return PlayerPrefs.GetString("daily_gift_time"
            , "0");
    }

    public void setTime_nextHourlyGift()
    {
        // Hourly collection saves a time six minutes ahead; RoutineShowGiftTime counts down to
        // this value.
        PlayerPrefs.SetString("hourly_gift_time",
                                    DateTime.Now.AddMinutes(6)
                                        .ToBinary().ToString());
    }

    public string getTime_nextHourlyGift()
    {
        // When nothing is saved, the session's firstDynamicTime is returned, so the first gift's
        // readiness depends on when the component was created.
        return PlayerPrefs.GetString("hourly_gift_time", firstDynamicTime);
    }
}
