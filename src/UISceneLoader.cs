/*
 * Loads the GameUI scene additively on wake unless the persistent UI object already exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UISceneLoader : MonoBehaviour{
    private void Awake(){
        if (!UIExistance.Exists){
            SceneManager.LoadScene("GameUI", LoadSceneMode.Additive);
        }
    }
}
