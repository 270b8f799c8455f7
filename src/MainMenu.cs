/*
 * Starts a new game by setting the "State" preference to 0 and loading scene 1 asynchronously
 * behind a loading screen, or quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{

    public GameObject LoadScreen;
    public void PlayGame()
    {
        // A zero State makes PlayerManager.Start skip LoadSetting, so the run starts from the
        // inspector defaults rather than from saved values.
        PlayerPrefs.SetInt("State", 0);
        StartCoroutine(LoadLevel());
    }
    public void QuitGame ()
    {
        Application.Quit();
    }

    IEnumerator LoadLevel()
    {
        LoadScreen.SetActive(true);
        AsyncOperation operation = SceneManager.LoadSceneAsync(1);
        operation.allowSceneActivation = false;
        while (!operation.isDone)
        {
            // While activation is held back, Unity stops progress at 0.9, so this check is what
            // lets the load finish.
            if(operation.progress >= 0.9f)
            {
                operation.allowSceneActivation = true;
            }
            yield return null;
        }
    }
    
}
