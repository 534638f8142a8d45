using UnityEngine;
using DemoObserver;

public class SurvivalModeManager : MonoBehaviour
{
    public GameObject survivalMode;
    public GameObject loseUI;
    private void Start()
    {
        // Listeners are registered in Start, so survival events raised before this object starts
        // are not handled here.
        this.RegisterListener(EventID.OnPlaySurvivalMode, OnPlaySurvivalMode);
        this.RegisterListener(EventID.OnSurvivalLose, OnLose);
    }

    private void OnLose(object obj)
    {
        loseUI.SetActive(true);
    }

    private void OnPlaySurvivalMode(object obj)
    {
        survivalMode.SetActive(true);
        // Hides any lose screen left from an earlier run when a new survival run starts.
        loseUI.SetActive(false);
    }
}
