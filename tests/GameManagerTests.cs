/*
 * Starts scenes on a fresh save folder and checks GameManager's first-launch defaults, what
 * survives a restart, the daily reset and the VIP multiplier. Each Start.Scene(save) on the same
 * folder acts as a restart. GameManager.ins is read again after each restart because the restart
 * gives a new instance. Values are written between restarts to set up each case.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameManagerTests
{
    [Fact]
    public void FirstLaunchWritesTheDefaultsAndARestartKeepsThem()
    {
        string save = Start.NewSave();
        Start.Scene(save);
        var game = GameManager.ins;

        Assert.Equal(0, game.GetCoin());
        Assert.Equal(0, game.GetGem());
        // The first launch writes both level files into the save folder.
        Assert.True(File.Exists(Path.Combine(save, "Campaign Level.txt")));
        Assert.True(File.Exists(Path.Combine(save, "Boss Level.txt")));
        var campaign = game.GetCampaignLevel().data;
        Assert.Single(campaign);
        Assert.Equal(LevelType.Unlock, campaign[0].lvType);
        // Only level 0 exists and it is unlocked, so no level has been passed and the best pass is
        // -1.
        Assert.Equal(-1, game.GetMaxCampaignLevelPass());
        var bosses = game.BossInfor.data;
        Assert.Equal(20, bosses.Count);
        Assert.Equal(LevelType.Unlock, bosses[0].lvType);
        Assert.All(bosses.Skip(1), b => Assert.Equal(LevelType.Lock, b.lvType));
        // -1 in each equipment slot means nothing is equipped.
        Assert.Equal(new[] { -1, -1, -1, -1, -1 }, new[] { game.GetWeaponIndex(), game.GetRingIndex(), game.GetHelmetIndex(), game.GetArmorIndex(), game.GetBootIndex() });
        Assert.Empty(game.GetItemInfor());
        Assert.Equal(0, game.GetSkinIndex());
        var skins = game.GetSkinInfor();
        // There is one skin per weapon data entry, and only the first is equipped.
        Assert.Equal(game.weaponData.weaponDatas.Count, skins.Count);
        Assert.Equal(EquipmentState.Equip, skins[0].state);
        Assert.All(skins.Skip(1), s => Assert.Equal(EquipmentState.Lock, s.state));
        // All 20 stage rewards are unclaimed and all 10 daily quests are CantGet.
        Assert.Equal(20, game.GetStageReward().Count(s => !s));
        Assert.Equal(10, game.DailyQuestState.Count(q => q == QuestState.CantGet));
        Assert.Equal(1, game.GetRewardCheck());
        Assert.Equal(1, game.heSo);

        game.SetCoin(120);
        game.UpdateCampaignLevel(new PlayerCampaignLevelInfor { index = 0, lvType = LevelType.Pass, star = 2 });
        game.SetItemInfor(new System.Collections.Generic.List<ItemInfor> { new ItemInfor { id = 1, index = 3, upgradeCount = 1, itemType = ItemType.Weapon } });
        Start.Scene(save);
        game = GameManager.ins;
        Assert.Equal(120, game.GetCoin());
        // Passing level 0 adds level 1, which is why the restart finds two entries.
        Assert.Equal(2, game.campaignLevelData.data.Count);
        Assert.Equal(2, game.campaignLevelData.data[0].star);
        Assert.Equal(3, game.itemInfors[0].index);
        Assert.Equal(EquipmentState.Equip, game.skinInfors[0].state);
    }

    [Fact]
    public void ANewDayResetsTheQuestsWhileTheSameDayKeepsCountingOnlineTime()
    {
        string save = Start.NewSave();
        Start.Scene(save);
        GameManager.ins.SetCanGetReward(0);
        GameManager.ins.WinCampaignCount = 4;
        GameManager.ins.SetTimeOnline(100);

        var scene = Start.Scene(save);
        int kept = GameManager.ins.GetTimeOnline();
        scene.Wait(3f);
        Assert.Equal(4, GameManager.ins.WinCampaignCount);
        // The kept online time may have grown by up to 3 s while the scene started.
        Assert.InRange(kept, 100, 103);
        Assert.Equal(kept + 3, GameManager.ins.GetTimeOnline());
        GameManager.ins.SetTimeOnline(60 * 63 - 1);
        Start.Scene(save).Wait(3f);
        // From 3779 s, 3 s more would give 3782, but the time stops at 63 minutes, 3780.
        Assert.Equal(60 * 63, GameManager.ins.GetTimeOnline());

        // Setting the saved day to yesterday makes the next start reset the quest counts, online
        // time and reward check, and save today's date.
        GameManager.ins.Day = DateTime.Now.AddDays(-1).ToString();
        Start.Scene(save).Wait(2f);
        Assert.Equal(0, GameManager.ins.WinCampaignCount);
        Assert.Equal(0, GameManager.ins.GetTimeOnline());
        Assert.Equal(1, GameManager.ins.GetRewardCheck());
        Assert.Equal(DateTime.Now.Date, Convert.ToDateTime(GameManager.ins.Day).Date);
    }

    [Fact]
    public void VipDoublesForSevenWholeDays()
    {
        string save = Start.NewSave();
        Start.Scene(save);
        // A purchase 7 days minus one hour ago is still in the VIP window, so heSo and HeSo are
        // both 2.
        GameManager.ins.DayBuyVip = DateTime.Now.AddDays(-7).AddHours(1).ToString();
        Start.Scene(save);
        Assert.Equal(2, GameManager.ins.heSo);
        Assert.Equal(2, GameManager.ins.HeSo);

        // At exactly 7 days the window has ended and both go back to 1.
        GameManager.ins.DayBuyVip = DateTime.Now.AddDays(-7).ToString();
        Start.Scene(save);
        Assert.Equal(1, GameManager.ins.heSo);
        Assert.Equal(1, GameManager.ins.HeSo);
    }
}
