using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Singleton: a later copy destroys its own GameObject so Instance keeps the first.
/// </summary>
public class LevelLoader : MonoBehaviour {

    public static LevelLoader Instance = null;

    public GameObject loadingWindow;
    public Image loadingBar;

	void Start() {

        if(Instance != null && Instance != this) {
            Destroy(this.gameObject);
        } 
		else {
		    Instance = this;
		}

        // On WebGL only scene 0 jumps to scene 1. Elsewhere Start always loads scene 1, whichever
        // scene it starts in.
        if(Application.platform == RuntimePlatform.WebGLPlayer) {
            if(SceneManager.GetActiveScene().buildIndex == 0) {
                SceneManager.LoadScene(1);
            }
        }
        
        //load the main manu
        else { SceneManager.LoadScene(1); }
        
    }

    //Load Scene Functions.
    //A String and an Int loader.
    //Note that "MainMenu" is ALSO needed for the Splash Screen.
    //Splash MUST ALWAYS BE BUILD LIST 0.
    
    public void LoadLevelString(string sceneName) {
        StartCoroutine(AsynchronousLoad(1));
    
    }
    

    //Int can be used for the toggle menu
    public void LoadLevelIndex(int sceneIndex) {
        
        //audio here AND NOT IN GAME MANAGER
        //game manager is oblivious to the scene change and assumes the scene is correct in terms of active variables
        switch(sceneIndex)
        {
            case 0:

                break;

            case 1:
                AudioManager.Instance.PlayMusic(0);
                break;
                
            case 2:
                AudioManager.Instance.PlayMusic(1);
                break;

            case 3:
                AudioManager.Instance.PlayMusic(2);
                break;

            case 4:
                AudioManager.Instance.PlayMusic(2);
                break;

            case 5:
                AudioManager.Instance.PlayMusic(2);
                break;

            case 6:
                AudioManager.Instance.PlayMusic(2);
                break;

            case 7:
                AudioManager.Instance.PlayMusic(2);
                break;

            case 8:
                AudioManager.Instance.PlayMusic(2);
                break;

            case 9:
                AudioManager.Instance.PlayMusic(2);
                break;

            case 10:
                AudioManager.Instance.PlayMusic(2);
                break;

            case 11:
                AudioManager.Instance.PlayMusic(2);
                break;

            case 12:
                AudioManager.Instance.PlayMusic(2);
                break;

        }
        
        StartCoroutine(AsynchronousLoad(sceneIndex));
    }

    //Loading Screen Transition

    //Use an Int Value
    IEnumerator AsynchronousLoad (int sceneIndex) {

        GameObject lw = Instantiate(loadingWindow, Vector3.zero, Quaternion.identity);
        // The bar is found by tag after the window is spawned. If no active object has the tag,
        // the lookup returns null and GetComponent throws.
        loadingBar = GameObject.FindGameObjectWithTag("loadingbar").GetComponent<Image>();

        lw.SetActive(true);
        lw.transform.SetAsLastSibling();
		AsyncOperation ao = SceneManager.LoadSceneAsync(sceneIndex);
        ao.allowSceneActivation = true;
        
       
		while (!ao.isDone) {

            // Async progress stops at 0.9 until activation, so dividing by 0.9 maps it to 0..1.
            // For example, progress 0.45 fills half the bar.
            float progress = Mathf.Clamp01(ao.progress / .9f);
            loadingBar.fillAmount = progress;

            yield return null;
		}
		
	}

}
