/*
 * Keeps the UI object alive across scene loads and reports through a static flag whether it
 * exists. If only one scene is loaded, it adds build index 2 additively.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIExistance: MonoBehaviour {
    public static bool Exists { get; private set; }

    private void Awake() {
        DontDestroyOnLoad(transform.gameObject);
        Exists = true;
    }

    private void Start(){
        if (SceneManager.sceneCount < 2) {
            SceneManager.LoadScene(2, LoadSceneMode.Additive);
        }
    }

    private void OnDestroy() {
        Exists = false;
    }
}
