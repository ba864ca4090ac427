/*
 * Opens the web address stored in URL when OpenURL is called.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;


public class ButtonScript : MonoBehaviour
{
    public string URL;
    public void OpenURL() {
        Application.OpenURL(URL);
    }
}
