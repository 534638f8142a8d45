/*
 * Shows the level map of one campaign stage with its star count, and grants the stage reward once
 * enough stars are collected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowLevel : MonoBehaviour
{
    public static ShowLevel ins;
    public List<CampaignLV> levels;
    public GameObject levelMap;
    public Button backBtn;
    /// <summary>
    /// number of star in stage
    /// </summary>
    public Text stageStarText;
    /// <summary>
    /// Button to receive stage reward
    /// </summary>
    public Button reward;
    /// <summary>
    /// num of star to receive stage reward
    /// </summary>
    public int stageRewardCount;
    public GameObject rewardPopup;
    private void Awake()
    {
        backBtn.onClick.AddListener(Back);
        reward.onClick.AddListener(Reward);
    }

    public void ShowLevelMap(int startLevel)
    {
        levelMap.SetActive(true);
        stageStarText.text = GameManager.ins.GetStarInStage(ShowStage.ins.curStage) + "/" + stageRewardCount + "\nstage reward";
        // Slot j shows level startLevel + j, so with startLevel 40 and 20 slots the map shows
        // levels 40 to 59.
        for (int i = startLevel; i < levels.Count + startLevel; i++)
        {
            levels[i - startLevel].Show(i);
        }
    }
    
    public void HideLevelMap()
    {
        levelMap.SetActive(false);
    }

    void Back()
    {
        HideLevelMap();
        ShowStage.ins.ShowStageMap();
    }

    void Reward()
    {
        int stage = ShowStage.ins.curStage;
        int starInStage = GameManager.ins.GetStarInStage(stage);
        // The reward needs the stage's stars to reach stageRewardCount and its reward flag to be
        // unset. The flag is set before the popup opens, so a second press finds it set and does
        // nothing.
        if (starInStage >= stageRewardCount && (!GameManager.ins.GetStageReward()[stage]))
        {
            GameManager.ins.SetStageReward(stage);
            rewardPopup.SetActive(true);
        }
        
    }
}
