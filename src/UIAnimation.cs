/*
 * Handlers for the end of the loading and wait-for-fight animations that post the event for the
 * current game mode and then hide this object.
 */
using System;
using DemoObserver;
using UnityEngine;

public class UIAnimation : MonoBehaviour
{
    public void OnEndLoadingGame()
    {
        switch (GameController.ins.mode)
        {
            case GameMode.Campaign:
                this.PostEvent(EventID.OnPlayCampaignGame);
                break;
            case GameMode.Survival:
                this.PostEvent(EventID.OnPlaySurvivalMode);
                break;
            case GameMode.BossMode:
                this.PostEvent(EventID.OnPlayBossMode);
                break;
            // Any other mode throws here before SetActive runs, so the object stays active.
            default:
                throw new ArgumentOutOfRangeException();
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Same mode switch as OnEndLoadingGame, but it posts the wait-to-fight event instead.
    /// </summary>
    public void OnEndWaitForFight()
    {
        switch (GameController.ins.mode)
        {
            case GameMode.Campaign:
                this.PostEvent(EventID.OnWaitTFightCampaign);
                break;
            case GameMode.Survival:
                this.PostEvent(EventID.OnWaitToFightSurvival);
                break;
            case GameMode.BossMode:
                this.PostEvent(EventID.OnWaitToFightBossMode);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        gameObject.SetActive(false);
    }
}
