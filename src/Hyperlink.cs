/*
 * Opens a fixed web page in the browser when AbstractionLink is invoked.
 */
using UnityEngine;

public class Hyperlink : MonoBehaviour
{
    public void AbstractionLink(){
        Application.OpenURL("http://music-credits.example/");
    }
}
