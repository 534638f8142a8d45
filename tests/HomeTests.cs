/*
 * Drives the home screen through Scene commands. It checks that each menu panel opens and closes,
 * and that coins and sound settings written to one save folder come back when a second scene is
 * built on that folder. Each Run result checked is compared with the empty string, which a tap
 * that found its button returns.
 */
using UnityEngine;
using Xunit;

public class HomeTests
{
    [Fact]
    public void MenusOpenAndCloseAndSettingsAndWalletSurviveARestart()
    {
        string save = Start.NewSave();
        var scene = Start.Scene(save);
        Assert.False(scene.loadingPage.activeSelf);
        Assert.True(scene.mainUI.activeSelf);
        var ui = UIManager.ins;
        // Each tuple pairs the button that opens a panel with the one that closes it; after every
        // close the map chooser must be showing again.
        var panels = new (string open, string close, GameObject panel)[]
        {
            ("Campaign", "CloseCampaign", ui.campaignMode), ("BossMode", "CloseBoss", ui.bossMode),
            ("Shop", "CloseShop", ui.shopUI), ("Inventory", "CloseInventory", ui.inventoryUI),
            ("Character", "CloseCharacter", ui.characterUI), ("DailyQuest", "CloseQuest", ui.dailyQuest),
            ("FreeReward", "CloseReward", ui.freeRewardUI), ("Settings", "CloseSettings", ui.settingUI),
        };
        foreach (var (open, close, panel) in panels)
        {
            Assert.Equal("", scene.Run("tap " + open));
            Assert.True(panel.activeInHierarchy, open);
            Assert.Equal("", scene.Run("tap " + close));
            Assert.False(panel.activeInHierarchy, close);
            Assert.True(ui.mapChoose.activeInHierarchy);
        }

        scene.Run("tap Test");
        Assert.Equal("60000", ui.playerCoinTxt.text);
        scene.Run("tap Settings");
        scene.Run("tap MusicOff");
        scene.Run("tap SoundOff");
        Assert.Contains("music: off", scene.Screen());
        Assert.Equal(0, GameManager.ins.GetMusicVolume());
        // An unknown button name comes back as a message rather than an exception, so only its
        // prefix is checked.
        Assert.StartsWith("no active button named Nope", scene.Run("tap Nope"));

        // Building a new scene on the same save path means the coin text and muted music checked
        // next come from storage, not from the first scene.
        scene = Start.Scene(save);
        Assert.Equal("60000", UIManager.ins.playerCoinTxt.text);
        Assert.Contains("music: off", scene.Screen());
        scene.Run("tap Settings");
        scene.Run("tap MusicOn");
        Assert.Contains("music: Music", scene.Screen());
        // The sound list reads none here, just before SoundOn; the later read shows a single
        // BtnClick once sound is back on.
        Assert.Contains("sounds since last screen: none", scene.Screen());
        scene.Run("tap SoundOn");
        scene.Run("tap CloseSettings");
        Assert.Contains("sounds since last screen: BtnClick", scene.Screen());
        Assert.Empty(Engine.Errors);
    }
}
