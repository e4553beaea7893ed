/*
 * Spins the Earth one degree clockwise each physics step and totals the waste that reaches it,
 * driving its animation and ending the game once the total hits 100.
 */
using UnityEngine;
using UnityEngine.UI;

public class EarthController : MonoBehaviour
{
    public GameObject gameManager;
    Animator animator;
    RectTransform rectTransform;
    int wasteCounter = 0;
    
    void Start()
    {
        animator = GetComponent<Animator>();
        rectTransform = GetComponent<RectTransform> ();
    }

    void FixedUpdate(){
        RotateEarth();
    }

    void RotateEarth(){
       rectTransform.Rotate(new Vector3 (0, 0, -1));
    }

    public void ResetCounter(){
        wasteCounter = 0;
        animator.SetInteger("trash_threshold", 0);
    }

    public void IncreaseWasteCounter(int point){
        wasteCounter += point;
        animator.SetInteger("trash_threshold", wasteCounter);
        // Each call at or above 100 ends the game; for example, three hits worth 40 reach 120 on
        // the third.
        if(wasteCounter >= 100){
            gameManager.GetComponent<GameManager>().endGame();
        }
    }
}
