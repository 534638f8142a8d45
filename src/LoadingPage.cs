/*
 * Hides the loading page and shows the main UI once loading completes.
 */
using UnityEngine;

public class LoadingPage : MonoBehaviour
{
    public GameObject uiMain;
    public void OnLoadComplete()
    {
        gameObject.SetActive(false);
        uiMain.SetActive(true);
    }
}
