/*
 * Scores one piece of waste by what its trigger overlaps. Reaching the object tagged Earth adds
 * its points to the Earth's counter. Over a bin tagged with one of three waste kinds, the bin
 * animates while the waste stays there. Once no finger touches the screen, a bin whose tag equals
 * belongsTo credits the GameManager, and any other bin sends the points to Earth. Either way
 * wasteObject is then deactivated.
 */
using UnityEngine;

public class WasteCollider : MonoBehaviour
{
    public GameObject wasteObject;
    GameObject gameManager;
    GameObject earthObject;
    public string belongsTo;
    public int points;

    /// <summary>
    /// Both are looked up by object name, so the scene needs objects called Earth and GameManager.
    /// </summary>
    void Awake(){
        earthObject = GameObject.Find("Earth");
        gameManager = GameObject.Find("GameManager");
    }    
    
    void OnTriggerEnter2D (Collider2D other)
    {
        if(other.gameObject.tag == "Earth"){
            earthObject.GetComponent<EarthController>().IncreaseWasteCounter(points);
            wasteObject.SetActive(false);
        }else{
            if(other.gameObject.tag == "Biodegradable" || other.gameObject.tag == "Non-Biodegradable" || other.gameObject.tag == "Recyclable"){
                other.gameObject.GetComponent<Animator>().SetBool("hasTrash", true);
                if(Input.touchCount <= 0){
                    other.gameObject.GetComponent<Animator>().SetBool("hasTrash", false);
                    if(other.gameObject.tag == this.belongsTo){
                        gameManager.GetComponent<GameManager>().addCtr(other.gameObject.tag);
                    }else{
                        // For example, waste whose belongsTo is Recyclable, released over the
                        // Biodegradable bin, adds its points to Earth.
                        earthObject.GetComponent<EarthController>().IncreaseWasteCounter(points);
                    }
                   wasteObject.SetActive(false);
                }
                
            }
        }
        
    }

    /// <summary>
    /// Repeats the bin check each physics step, so waste dropped after it has already entered a bin
    /// is still scored.
    /// </summary>
    void OnTriggerStay2D (Collider2D other)
    {
        if(other.gameObject.tag == "Biodegradable" || other.gameObject.tag == "Non-Biodegradable" || other.gameObject.tag == "Recyclable"){
            other.gameObject.GetComponent<Animator>().SetBool("hasTrash", true);
            if(Input.touchCount <= 0){
                other.gameObject.GetComponent<Animator>().SetBool("hasTrash", false);
                if(other.gameObject.tag == this.belongsTo){
                    gameManager.GetComponent<GameManager>().addCtr(other.gameObject.tag);
                }else{
                    earthObject.GetComponent<EarthController>().IncreaseWasteCounter(points);
                }
                
                wasteObject.SetActive(false);
            }
        }
    }

    void OnTriggerExit2D (Collider2D other)
    {
        if(other.gameObject.tag == "Biodegradable" || other.gameObject.tag == "Recyclable" || other.gameObject.tag == "Non-Biodegradable"){
            other.gameObject.GetComponent<Animator>().SetBool("hasTrash", false);
        }
    }
}
