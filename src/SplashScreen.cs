/*
 * Shows a loading count from 0 to 100 percent while drawing a thin beam between two scene objects,
 * then loads the GamePlay3 scene. The count coroutine and Update run separately, and disabling the
 * object starts a fade.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour {
    public Text splashText;
    public GameObject PosObj1;
    public GameObject PosObj2;
    public Material beamMaterial;

    private int percent = 0;
    private LineRenderer line;

    void Start() {
        line = gameObject.AddComponent<LineRenderer>();
        line.positionCount = 2;
        line.GetComponent<Renderer>().material = beamMaterial;
        line.startWidth = 0.02f;
        line.endWidth = 0.02f;

        StartCoroutine(updateSplashText());
    }

    /// <summary>
    /// PosObj2 is read whenever PosObj1 is set, so both must be assigned together.
    /// </summary>
    void Update() {
        if (PosObj1 != null) {
            line.SetPosition(0, PosObj1.transform.position - Vector3.up * 0.1f);
            line.SetPosition(1, PosObj2.transform.position);
        }
    }

    /// <summary>
    /// Counts up by 4 every 0.1 seconds but pauses a full second at 72. The 25 steps take about 3.4
    /// seconds before the scene load starts.
    /// </summary>
    IEnumerator updateSplashText() {
        while (percent < 100) {
            percent += 4;
            if (percent > 100) {
                percent = 100;
            }
            splashText.text = percent + "%";

            if (percent == 72) {
                yield return new WaitForSeconds(1f);
            } else {
                yield return new WaitForSeconds(0.1f);
            }
        }

        StartCoroutine(LoadNewScene1());
    }

    IEnumerator LoadNewScene1() {
        AsyncOperation playScene = SceneManager.LoadSceneAsync("GamePlay3");
        while (Mathf.Approximately(playScene.progress, 0.9f)) {
            yield return null;
        }
    }

    /// <summary>
    /// Holds activation of the loaded scene until the count reaches 100, then waits 0.3 seconds
    /// before letting it activate.
    /// </summary>
    IEnumerator LoadNewScene2() {
        AsyncOperation playScene = SceneManager.LoadSceneAsync("GamePlay3");
        playScene.allowSceneActivation = false;
        while (Mathf.Approximately(playScene.progress, 0.9f)) {
            yield return null;
        }
        while (percent < 100) {
            yield return null;
        }
        yield return new WaitForSeconds(0.3f);
        playScene.allowSceneActivation = true;
        yield return null;
    }

    /// <summary>
    /// Starts a fade through the shared instance whenever this object is disabled.
    /// </summary>
    void OnDisable() {
        ElmevoFade.instance.beginFade(1);
    }
}
