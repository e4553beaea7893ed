/*
 * Flips the bin's hasTrash animation flag each time the Space key is released, a keyboard toggle
 * for that state.
 */
using UnityEngine;

public class TrashBinController : MonoBehaviour
{
    Animator animator;
    bool hasTrash;

    void Awake(){
        animator = GetComponent<Animator>();
    }
    
    void Update(){
        if(Input.GetKeyUp(KeyCode.Space)){
            hasTrash = !hasTrash;
            animator.SetBool("hasTrash", hasTrash);
        }
            
    }
}
