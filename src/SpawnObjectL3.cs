/*
 * Spawns and recycles the pooled platforms (stamps) the player jumps between, each with a number
 * label and a shooter piece that moves up and down. Start calls generateStamps, which lays out the
 * first two stamps along x. When the player passes the front stamp, RecycleAfter sinks it, raises
 * the next shooter and brings in a new stamp further along. stampsQueue holds the live stamps
 * oldest first, and every coroutine works on its front through Peek, so the queue must be built
 * before any public call. The static isPushUpRunning flag is true while the push-up routine is
 * moving a shooter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

public class SpawnObjectL3 : MonoBehaviour {
    public GameObject CoinOnGame;
    public Material ground1;
    public Material ground2;
    public Material custom_green;
    private int coinController = 0;
    private Vector3 nextPositionGround;
    private Queue<Transform> groundQueue;
    private int numberOfGround = 3;
    private int stampNum;
    private int numberOfStamps = 2;
    private Vector3 nextStampsPosition;
    private Queue<Transform> stampsQueue;

    private ManagerGameCam componontGameCam;
    public static bool isPushUpRunning;
    public Material[] shooterMaterials;
    public Color[] colorCheck;

    /// <summary>
    /// Runs in the editor: it logs an error when shooterMaterials and bgTopColors_B differ in
    /// length, because levelWaysColorId indexes shooterMaterials with a value below
    /// bgTopColors_B.Length. It then resizes colorCheck and refills it with the converted colours
    /// for viewing.
    /// </summary>
    void OnValidate() {
        if (shooterMaterials.Length != DataConstants.bgTopColors_B.Length) {
            UnityEngine.Debug.LogError("Size of both must be same");
        }
        Array.Resize(ref colorCheck, DataConstants.bgTopColors_B.Length);
        for (int i = 0; i < DataConstants.bgTopColors_B.Length; i++) {
            this.colorCheck[i] = DataConstants.convertToColor(DataConstants.bgTopColors_B[i]);
        }
    }

    void Awake() {
        componontGameCam = this.GetComponent<ManagerGameCam>();
        // Cycles the play count through the colour list, so 7 plays with 3 colours gives index 1;
        // createStamps uses this index to pick the stamp material.
        DataConstants.levelWaysColorId = DataPreferance.getNumOfTimesGamePlayed() % DataConstants.bgTopColors_B.Length;
    }

    void Start() {
        // Reset here because a static field keeps its value across scene loads.
        SpawnObjectL3.isPushUpRunning = false;
        ManagerUI.instance.parentShakey.position = Vector3.zero;
        UnityEngine.Debug.Log("gameModeID-----: " + DataPreferance.getGameModeID());
        generateStamps();
        componontGameCam.changeEnverionmentColorForType_B();
    }

    /// <summary>
    /// Numbering starts from the stored best score for mode 3, so the first stamp shows that value
    /// and each later one counts up by one. Only the first stamp is built as an initial item, with
    /// its shooter raised and no success checker.
    /// </summary>
    void generateStamps() {
        stampNum = DataPreferance.getBestScore(3);
        stampsQueue = new Queue<Transform>(numberOfStamps);
        nextStampsPosition = Vector3.zero;
        for (int i = 0; i < numberOfStamps; i++) {
            if (i == 0) {
                createStamps(true, true, false);
            } else {
                createStamps(true, false, false);
            }
        }
    }

    /// <summary>
    /// Takes a pooled stamp, places it at nextStampsPosition under parentShakey, enqueues it and
    /// sets its label, scale, checker and mesh variants. It then moves nextStampsPosition on for
    /// the next call. With autoActive the stamp is shown here; otherwise the caller activates and
    /// moves it.
    /// </summary>
    GameObject createStamps(bool autoActive, bool initialItems, bool isRecycle) {
        string[] saveStampsType = {
            "tag_mora",
            "tag_mora"
        };

        // Counts every stamp created; the coin test below depends on this count.
        coinController++;

        GameObject stampsObject = ObjectPooler.instance.GetPooledObjectSimple(saveStampsType[UnityEngine.Random.Range(0, saveStampsType.Length)]); // the object you want to enable
        stampsObject.transform.SetParent(ManagerUI.instance.parentShakey);
        stampsQueue.Enqueue(stampsObject.transform);
        stampsObject.name = "stamp_" + nextStampsPosition;
        stampsObject.transform.localPosition = nextStampsPosition;

        // When completeness is under 1.02 and the player has failed at least twice in a row, the
        // width range narrows from 0.7–2.5 to 1.5–2.5, which gives larger stamps to land on. Only
        // x and z are scaled, so y keeps the prefab height.
        float randScale = (ManagerUIScore.gameCompleteness() < 1.02 && ManagerUIScore.continousFailed >= 2) ? UnityEngine.Random.Range(1.5f, 2.5f) : UnityEngine.Random.Range(0.7f, 2.5f);
        stampsObject.transform.localScale = new Vector3(randScale, stampsObject.transform.localScale.y, randScale);

        stampsObject.transform.Find("textNum").GetComponent<TextMesh>().text = stampNum.ToString();
        // An initial stamp starts with its shooter up at 0.25 and no success checker. Later stamps
        // start lowered at -0.3 with the checker on, and routinePushUp raises the shooter.
        if (initialItems) {
            stampsObject.transform.Find("Success_Checker").gameObject.SetActive(false);
            stampsObject.transform.Find("Shooter").transform.localPosition = new Vector3(0, 0.25f, 0);
        } else {
            stampsObject.transform.Find("Success_Checker").gameObject.SetActive(true);
            stampsObject.transform.Find("Shooter").transform.localPosition = new Vector3(0, -0.3f, 0);
        }

        // Hides every stamp mesh variant and shows one chosen by play count modulo the number of
        // variants, so 5 plays with 3 children picks mesh_stamp_T2. The children must be named to
        // match that index.
        Transform shooterStamp = stampsObject.transform.Find("Stamp");
        foreach (Transform child in shooterStamp) {
            child.gameObject.SetActive(false);
        }
        Transform childShooterStamp = stampsObject.transform.Find("Stamp/mesh_stamp_T" + (DataPreferance.getNumOfTimesGamePlayed() % shooterStamp.childCount));
        childShooterStamp.gameObject.SetActive(true);
        childShooterStamp.GetComponent<MeshRenderer>().material = shooterMaterials[DataConstants.levelWaysColorId];

        Transform shooterMain = stampsObject.transform.Find("Shooter");
        foreach (Transform child in shooterMain) {
            child.gameObject.SetActive(false);
        }
        // The shooter mesh is chosen the same way from the Shooter children.
        Transform childShooRend = stampsObject.transform.Find("Shooter/mesh_shooter_T" + (DataPreferance.getNumOfTimesGamePlayed() % shooterMain.childCount));
        childShooRend.gameObject.SetActive(true);

        stampNum++;
        // The next stamp goes 3.5 to 6.5 units further along x; the integer Random.Range(0, 1)
        // always returns 0, so y stays 0.
        nextStampsPosition = new Vector3(nextStampsPosition.x + UnityEngine.Random.Range(3.5f, 6.5f), UnityEngine.Random.Range(0, 1), 0);

        // The second stamp always gets a coin. Any later even-numbered stamp gets one when either
        // of two coin flips is 0, a 3-in-4 chance. Odd-numbered stamps never get one.
        if (coinController == 2 || (coinController % 2 == 0 && (UnityEngine.Random.Range(0, 2) == 0 || UnityEngine.Random.Range(0, 2) == 0))) {
            generateCoin(stampsObject.transform.position + Vector3.up * 1f);
        }

        // The stamp starts 5 units below its place and tweens up over one second; player gravity
        // is enabled half a second later.
        if (autoActive) {
            Vector3 toPosition = stampsObject.transform.position;
            Vector3 fromPosition = toPosition + Vector3.down * 5f;

            stampsObject.transform.position = fromPosition;
            stampsObject.SetActive(true);
            ManagerUI.instance.WaitToExecute(0.5f, () => {
                DataPreferance.playerGravityEnabled = true;
            });
            stampsObject.GetComponent<FineTween>().doMove(fromPosition, toPosition, 1, 0, Util_Easing.Ease.EaseOutSine, false, Util_Easing.Ease.EaseInOutSine, (theObject) => {
                //on complete
            });
        }
        return stampsObject;
    }

    /// <summary>
    /// Returns the x of the oldest stamp, or 0 when no stamps exist yet.
    /// </summary>
    public float currentStampsPeek() {
        if (stampsQueue == null || stampsQueue.Count == 0) {
            return 0f;
        }
        return stampsQueue.Peek().localPosition.x;
    }

    /// <summary>
    /// Returns the stamp at that queue index, where 0 is the oldest, or null when the queue is too
    /// short.
    /// </summary>
    public Transform getStumpsQueueOf(int thePos) {
        if (stampsQueue == null || stampsQueue.Count <= thePos) {
            return null;
        }
        return stampsQueue.ElementAt(thePos);
    }

    public void checkPositionAndRecycle() {
        StartCoroutine(RecycleAfter());
    }
    /// <summary>
    /// Waits one frame. Then, while the player is more than 0.8 units right of the oldest stamp, it
    /// sinks that stamp 5 units and hides it, raises the new front stamp's shooter, and brings a
    /// fresh stamp up from 5 units below. The queue keeps its length of two, and rearrangeComplete
    /// is set when a rise finishes.
    /// </summary>
    IEnumerator RecycleAfter() {
        yield return null;
        float diff = ManagerPlayerJump.playerPosition.x - stampsQueue.Peek().localPosition.x;
        while (diff > 0.8) {
            Transform go1 = stampsQueue.Dequeue();
            go1.GetComponent<FineTween>().doMove(Vector3.zero, go1.transform.position + Vector3.down * 5f, 0.5f, 0, Util_Easing.Ease.EaseOutSine, false, Util_Easing.Ease.EaseInOutSine, (theGO) => {
                theGO.gameObject.SetActive(false);
            });

            cylinderPushUp();
            GameObject stampsObject = createStamps(false, false, true);
            stampsObject.transform.position = stampsObject.transform.position + Vector3.down * 5f;
            stampsObject.SetActive(true);
            stampsObject.GetComponent<FineTween>().doMove(Vector3.zero, stampsObject.transform.position + Vector3.up * 5f, 0.5f, 0, Util_Easing.Ease.EaseOutSine, false, Util_Easing.Ease.EaseInOutSine, (theGo) => {
                //on complete
                ManagerPlayerJump.rearrangeComplete = true;
            });

            diff = ManagerPlayerJump.playerPosition.x - stampsQueue.Peek().localPosition.x;
        }
    }

    public void cylinderPushUp() {
        StartCoroutine(routinePushUp());
    }
    /// <summary>
    /// Raises the front shooter at 1.5 units per second until its local y reaches 0.25; from -0.3
    /// this takes about 0.37 seconds. isPushUpRunning stays true for that time.
    /// </summary>
    IEnumerator routinePushUp() {
        SpawnObjectL3.isPushUpRunning = true;
        float moveTo = 0.25f;
        Transform go = stampsQueue.Peek().Find("Shooter");
        float currentPosY = go.transform.localPosition.y;
        while (currentPosY < moveTo) {
            currentPosY += Time.deltaTime * 1.5f;
            go.transform.localPosition = new Vector3(go.transform.localPosition.x, currentPosY, go.transform.localPosition.z);
            yield return null;
        }
        SpawnObjectL3.isPushUpRunning = false;
    }

    public void cylinderShrink() {
        StartCoroutine(routineShrink());
    }
    /// <summary>
    /// A null front stamp ends the run through onPlayerDie. Otherwise, while the touch is held, the
    /// front shooter sinks at 0.4 units per second down to -0.1 with the shrink sound playing. The
    /// sound stops on release or when the shooter reaches the floor.
    /// </summary>
    IEnumerator routineShrink() {
        Transform theStamp = stampsQueue.Peek();
        if (theStamp == null) {
            ManagerUI.instance.onPlayerDie();
            yield break;
        } else {
            Transform go = theStamp.Find("Shooter");
            float currentPosY = go.transform.localPosition.y;

            Stopwatch watch = Stopwatch.StartNew();
            ManagerSound.instance.playSound(ManagerSound.shooter_shrink);
            while (ManagerPlayerJump.isTouchHolded && currentPosY > -0.1) {
                currentPosY -= Time.deltaTime * 0.4f;
                go.transform.localPosition = new Vector3(go.transform.localPosition.x, currentPosY, go.transform.localPosition.z);
                yield return null;
            }
            watch.Stop();
            ManagerSound.instance.stopSound(ManagerSound.shooter_shrink);
        }

    }

    public void cylinderShrinkRelease() {
        StartCoroutine(routineShrinkRelease());
    }
    /// <summary>
    /// After a hold ends, raises the front shooter at 2 units per second until its y reaches 0.24.
    /// </summary>
    IEnumerator routineShrinkRelease() {
        Transform go = stampsQueue.Peek().Find("Shooter");
        float currentPosY = go.transform.localPosition.y;
        while (currentPosY < 0.24) {
            currentPosY += Time.deltaTime * 2f;
            go.transform.localPosition = new Vector3(go.transform.localPosition.x, currentPosY, go.transform.localPosition.z);
            yield return null;
        }
    }
    /// <summary>
    /// Reuses the single coin object, so a new coin replaces the previous one.
    /// </summary>
    public void generateCoin(Vector3 coinPosition) {
        CoinOnGame.SetActive(true);
        CoinOnGame.transform.position = coinPosition;
    }
}
