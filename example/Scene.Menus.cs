/*
 * Builds the campaign's stage and level maps and the boss map inside their panels.
 * CreateCampaignMap puts ShowStage and ShowLevel on the same panel and links them. ShowStage gets
 * a StageItem prefab of two StageChildUI buttons and the Stages content that holds the rows.
 * ShowLevel gets twenty fixed level buttons, the reward button and the reward popup. CreateBossMap
 * gives ShowBossUI its twenty boss buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class Scene
{
    /// <summary>
    /// The stage map (10 rows of two stages), the level map of a stage (20 slots, Level1..Level20)
    /// and the stage reward popup.
    /// </summary>
    private void CreateCampaignMap(UIManager ui)
    {
        ui.campaignMode = UI("CampaignPanel", mainUI, false);
        Btn("CloseCampaign", ui.campaignMode, ui.ShowMainPage);
        var showStage = Add<ShowStage>(ui.campaignMode);
        var showLevel = Add<ShowLevel>(ui.campaignMode);
        // ShowStage reaches the level map only through this link.
        showStage.showLevel = showLevel;
        showStage.size = 10;
        showStage.lockColor = Color.gray;
        showStage.unlockColor = Color.white;
        showStage.lockFrame = new Sprite("LockFrame");
        showStage.unlockFrame = new Sprite("UnlockFrame");
        showStage.stageMap = UI("StageMap", ui.campaignMode);
        showStage.content = (RectTransform)UI("Stages", showStage.stageMap).transform;
        var stageItem = GameObject.CreatePrefab("StageItem");
        // The prefab gets its RectTransform added directly after CreatePrefab.
        stageItem.AddComponent<RectTransform>();
        var stage = Add<StageUI>(stageItem);
        stage.child1 = StageChild(stageItem, "StageChild1");
        stage.child2 = StageChild(stageItem, "StageChild2");
        showStage.prefab = stageItem;

        showLevel.levelMap = UI("LevelMap", ui.campaignMode, false);
        showLevel.backBtn = Btn("BackToStages", showLevel.levelMap);
        showLevel.stageStarText = Label("StageStars", showLevel.levelMap);
        showLevel.reward = Btn("StageReward", showLevel.levelMap);
        showLevel.stageRewardCount = 40;
        showLevel.levels = new List<CampaignLV>();
        // List index 0 is Level1 and index 19 is Level20.
        for (int i = 1; i <= 20; i++)
        {
            var button = Btn("Level" + i, showLevel.levelMap);
            var level = Add<CampaignLV>(button.gameObject);
            level.playBtn = button;
            // Every level button carries an enemy picture, three star pictures created with false,
            // and a lock picture.
            level.image = Pic("Enemy", button.gameObject);
            level.star1 = Pic("Star1", button.gameObject, false);
            level.star2 = Pic("Star2", button.gameObject, false);
            level.star3 = Pic("Star3", button.gameObject, false);
            level.lockImage = Pic("Lock", button.gameObject);
            showLevel.levels.Add(level);
        }
        // The popup hangs on the campaign panel, not under the level map, and ShowLevel is given
        // it.
        var popup = UI("RewardPopup", ui.campaignMode, false);
        var reward = Add<StageReward>(popup);
        reward.coinValue = Label("RewardCoin", popup);
        reward.gemValue = Label("RewardGem", popup);
        reward.data = Load<StageRewardData>("StageRewardData");
        showLevel.rewardPopup = popup;
    }

    /// <summary>
    /// Builds one stage button with its name label, icon, lock and frame, all as children of the
    /// button.
    /// </summary>
    private static StageChildUI StageChild(GameObject parent, string name)
    {
        var button = Btn(name, parent);
        var child = Add<StageChildUI>(button.gameObject);
        child.btnStage = button;
        child.stageName = Label("Name", button.gameObject);
        child.stageIcon = Pic("Icon", button.gameObject);
        child.lockIcon = Pic("Lock", button.gameObject);
        child.frame = Pic("Frame", button.gameObject);
        return child;
    }

    /// <summary>
    /// The boss map: Boss1..Boss20.
    /// </summary>
    private void CreateBossMap(UIManager ui)
    {
        ui.bossMode = UI("BossPanel", mainUI, false);
        Btn("CloseBoss", ui.bossMode, ui.ShowMainPage);
        var bosses = Add<ShowBossUI>(ui.bossMode);
        bosses.bossBtns = new List<Button>();
        // Index 0 holds Boss1 and index 19 holds Boss20.
        for (int i = 1; i <= 20; i++)
        {
            bosses.bossBtns.Add(Btn("Boss" + i, ui.bossMode));
        }
    }
}
