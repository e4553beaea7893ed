/*
 * Counts sorted waste per bin during play, saves the three counts to PlayerPrefs and loads scene 2
 * when endGame runs. On Awake, when all four score Text fields are assigned, it shows the saved
 * counts and their sum. Pause and resume work by setting Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class GameManager : MonoBehaviour
{
    public Text nonBiodegradableScore, biodegradableScore, recyclableScore, totalScore;
    public EarthController earthController;
    public WasteSpawner wasteSpawner;

    /// <summary>
    /// Counters start at zero on every scene load, and only endGame saves them.
    /// </summary>
    int nonBiodegradableCtr;
    int biodegradableCtr;
    int recyclableCtr;

    void Awake()
    {
        if(nonBiodegradableScore != null && biodegradableScore != null && recyclableScore != null && totalScore != null){
            // All three keys must exist, otherwise the texts keep whatever they already show.
            if(PlayerPrefs.HasKey("nonBiodegradableCtr") && PlayerPrefs.HasKey("biodegradableCtr") && PlayerPrefs.HasKey("recyclableCtr")){
                nonBiodegradableScore.text = PlayerPrefs.GetInt("nonBiodegradableCtr").ToString();
                biodegradableScore.text = PlayerPrefs.GetInt("biodegradableCtr").ToString();
                recyclableScore.text = PlayerPrefs.GetInt("recyclableCtr").ToString();
                totalScore.text = "TOTAL: " + (PlayerPrefs.GetInt("nonBiodegradableCtr") + PlayerPrefs.GetInt("biodegradableCtr") + PlayerPrefs.GetInt("recyclableCtr")).ToString();
            }
        }
    }

    public void resetGame(){
        earthController.ResetCounter();
        wasteSpawner.ResetAll();
        // Time.timeScale is not reset by loading a scene, so it is set back to 1 here.
        Time.timeScale = 1;
        SceneManager.LoadScene(1);
    }
    public void resumeGame(){
        Time.timeScale = 1;
    }
    public void pauseGame(){
        Time.timeScale = 0;
    }

    public void endGame(){
        Time.timeScale = 0;
        PlayerPrefs.SetInt("nonBiodegradableCtr", nonBiodegradableCtr);
        PlayerPrefs.SetInt("biodegradableCtr", biodegradableCtr);
        PlayerPrefs.SetInt("recyclableCtr", recyclableCtr);
        SceneManager.LoadScene(2);
    }

    /// <summary>
    /// Bin names must match exactly, and any other string, null included, changes no counter.
    /// </summary>
    public void addCtr(string bin){
        switch(bin){
            case "Non-Biodegradable":
                nonBiodegradableCtr++;
            break;
            case "Biodegradable":
                biodegradableCtr++;
            break;
            case "Recyclable":
                recyclableCtr++;
            break;
        }
    }

}
