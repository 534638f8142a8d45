/*
 * Tracks a campaign match as two rows of round markers, one for the player and one for the enemy.
 * Three observer events drive it: a play event resets both win counts and blanks every marker, and
 * each win or lose event fills the next marker of that side. The second win for either side opens
 * the win or lose panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DemoObserver;
public class CampaignModeManager : MonoBehaviour
{
    
    public GameObject campaignUI;
    public List<Image> playerIm;
    public List<Image> enemyIm;
    private int playerWinCount;
    private int enemyWinCount;
    public Sprite winIm;
    public Sprite noneIm;

    public GameObject winUI, loseUI;
    public GameObject enemyHealth;
    // Start is called before the first frame update
    void Start()
    {
        this.RegisterListener(EventID.OnPlayCampaignGame,(param)=> OnPlayCampaign(param));
        this.RegisterListener(EventID.OnCampaignModeLose,(param)=> OnPlayerLose(param));
        this.RegisterListener(EventID.OnCampaignModeWin,(param)=> OnPlayerWin(param));
    }

    private void OnPlayCampaign(object data)
    {
        campaignUI.SetActive(true);
        playerWinCount = 0;
        enemyWinCount = 0;
        for(int i = 0; i < playerIm.Count; i++)
        {
            playerIm[i].sprite = noneIm;
        }
        for(int i = 0; i < enemyIm.Count; i++)
        {
            enemyIm[i].sprite = noneIm;
        }
        campaignUI.SetActive(true);
    }
    private void OnPlayerLose(object data)
    {
        enemyWinCount++;
        // The count is incremented first, so the first loss fills slot 0 and the second fills slot
        // 1.
        enemyIm[enemyWinCount - 1].sprite = winIm;
        // Two round wins for either side end the match.
        if(enemyWinCount >= 2)
        {
            loseUI.SetActive(true);
        }
    }
    private void OnPlayerWin(object data)
    {
        playerWinCount++;
        playerIm[playerWinCount - 1].sprite = winIm;
        
        if(playerWinCount >= 2)
        {
            winUI.SetActive(true);
        }
    }
    public void NextPlay()
    {

    }
    public void Back()
    {
        // Only the panels are hidden here. Counts and markers stay as they are until the next play
        // event resets them.
        winUI.SetActive(false);
        loseUI.SetActive(false);
    }
}
