/*
 * Switches scenes by build index and keeps the persistent AudioManager's music in step, finding
 * that manager by object name when the scene starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class LevelLoader : MonoBehaviour
{
    public AudioManager audioManager;

    void Start()
    {
        audioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
    }
    public void MainMenuScene(){
        // Restores normal time flow before returning to the menu, in case play was paused or
        // slowed.
        Time.timeScale = 1;
        audioManager.StartMainMenuSound();
        SceneManager.LoadScene(0);
    }
    public void TutorialScene(){
        SceneManager.LoadScene(4);
    }
    public void CreditScene(){
        SceneManager.LoadScene(3);
    }
    public void loadLevel(int sceneIndex){
         // All saved preferences are wiped before every level load.
         PlayerPrefs.DeleteAll();
        StartCoroutine(LoadAsynchronously(sceneIndex));
        audioManager.StartGameplaySound();
    }

    IEnumerator LoadAsynchronously(int sceneIndex)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneIndex);

        while (!operation.isDone)
        {
            yield return null;
        }
    }
}
