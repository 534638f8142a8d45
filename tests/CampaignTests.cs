/*
 * Plays campaign levels through the scene and checks stars, coins, unlocking, stage rewards, test
 * mode and going back to the home screen. Match runs both rounds of a level by damaging the player
 * and then killing the winner's opponent directly. Passed writes a save that is shaped like real
 * progress, so the stage and level locks can be checked. The coin, star and lock values are read
 * back through GameManager after each step.
 */
using System.Collections.Generic;
using DemoObserver;
using UnityEngine;
using Xunit;

public class CampaignTests
{
    private static Entity Player() => GameController.ins.playerCache.GetComponent<Player>();
    private static Entity Enemy() => GameController.ins.enemyCache.GetComponent<Enemy>();

    /// <summary>
    /// Fails the test at once unless scene.Run returns an empty string for the tap.
    /// </summary>
    private static void Tap(Scene scene, string name) => Assert.Equal("", scene.Run("tap " + name));

    /// <summary>
    /// Plays an open level of the shown map: two rounds, each ending with the player `lost` health down.
    /// </summary>
    private static string Match(Scene scene, string level, float lost, bool win = true)
    {
        Tap(scene, level);
        scene.Wait(3.5f);
        for (int round = 0; round < 2; round++)
        {
            Player().TakenDamageBody(lost);
            (win ? Enemy() : Player()).TakenDamageBody(100000);
            // The first round waits 3.5 s for the next round to start, and the last waits 1 s for
            // the result screen.
            scene.Wait(round == 0 ? 3.5f : 1);
        }
        return scene.Screen();
    }

    /// <summary>
    /// A save with levels 0..passed-1 passed with `star` stars and the next one open.
    /// </summary>
    private static void Passed(int passed, int star)
    {
        var data = new PlayerCampaignLevelData { data = new List<PlayerCampaignLevelInfor>() };
        // Builds passed + 1 entries. For example, Passed(19, 3) gives entries 0 to 18 passed with
        // 3 stars, entry 19 unlocked, and a best pass of 18.
        for (int i = 0; i <= passed; i++)
        {
            data.data.Add(new PlayerCampaignLevelInfor { index = i, lvType = i < passed ? LevelType.Pass : LevelType.Unlock, star = i < passed ? star : 0 });
        }
        GameManager.ins.campaignLevelData = data;
        // Sets both the campaignLevelData field and the stored level data, so both agree.
        GameManager.ins.SetCampaignLevel(data);
        GameManager.ins.SetMaxCampaignLevelPass(passed - 1);
    }

    [Fact]
    public void WinOpensTheNextLevelPaysAndTheVideoPaysAgainThenALostLevelIsRetried()
    {
        var scene = Start.Scene();
        Tap(scene, "Campaign");
        Tap(scene, "Stage 1");
        string win = Match(scene, "Level1", 400);
        // count is added to the 50 Mission and the 25 Prize, and both the win screen's total and
        // the coin balance must equal the sum.
        int total = 50 + 25 + OnPlayManager.ins.count;
        Assert.Contains("Mission \"50\"", win);
        Assert.Contains("Prize \"25\"", win);
        Assert.Equal(total, OnCampaignWinUI.ins.total);
        Assert.Equal(total, GameManager.ins.GetCoin());
        Tap(scene, "RewardVideo");
        string map = scene.Screen();
        // The reward video pays the total a second time, so the map shows double.
        Assert.Contains("Coin \"" + total * 2 + "\"", map);
        Assert.Contains("StageStars \"2/40", map);
        var levels = GameManager.ins.GetCampaignLevel().data;
        Assert.Equal((LevelType.Pass, 2), (levels[0].lvType, levels[0].star));
        Assert.Equal(LevelType.Unlock, levels[1].lvType);
        Assert.Equal(0, GameManager.ins.GetMaxCampaignLevelPass());

        // Level2 is open after the Level1 win. Losing both rounds without damage shows the lose
        // screen.
        Assert.Contains("CampaignLose", Match(scene, "Level2", 0, false));
        Tap(scene, "Retry");
        scene.Wait(2);
        Player().TakenDamageBody(100000);
        scene.Wait(3.5f);
        string round2 = scene.Screen();
        // After Retry, a death in the first round gives that round to the enemy, and the fight
        // goes on with the player still shown.
        Assert.Contains("EnemyRound1 sprite RoundWon", round2);
        Assert.Contains("fighter Player", round2);
        GameController.ins.isFirstStrike = true;
        Player().TakenDamageBody(100000);
        scene.Wait(1);
        Assert.Contains("FirstStrike \"20\"", scene.Screen());
        Tap(scene, "Ok");
        map = scene.Screen();
        Assert.Contains("LevelMap", map);
        // The lose screen's first-strike payout of 20 is added to the coins, and the best pass
        // stays at level 0.
        Assert.Contains("Coin \"" + (total * 2 + 20) + "\"", map);
        Assert.Equal(0, GameManager.ins.GetMaxCampaignLevelPass());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StarsFollowTheHealthBandsAndAReplayPaysThirtyPercentAndOnlyRaisesStars()
    {
        var scene = Start.Scene();
        Tap(scene, "Campaign");
        Tap(scene, "Stage 1");
        Assert.Contains("Mission \"50\"", Match(scene, "Level1", 510));
        // Losing 510 in each round leaves 1 star on the first win.
        Assert.Equal(1, GameManager.ins.GetCampaignLevel().data[0].star);
        // the screen shown again after a replay ending with health 0.5, 0.7, 0.3 of the bar
        var win = OnCampaignWinUI.ins.gameObject;
        // Each pair is the health left out of 1000 and the star count the level must then hold.
        // Half the bar gives 2 stars and 0.7 gives 3, and 0.3 after 3 stars keeps 3, because a
        // replay never lowers stars.
        foreach (var (left, star) in new[] { (500, 2), (700, 3), (300, 3) })
        {
            EventDispatcher.Instance.PostEvent(EventID.OnUpdateHealth, new HealthInfor { maxHealth = 1000, curHealth = left, type = CharacterType.Player });
            win.SetActive(false);
            // Turning the win screen off and on runs its work again, as if a replay had ended.
            win.SetActive(true);
            // A replay pays 15, which is 30% of the first win's 50, and it adds no level and no
            // new best pass.
            Assert.Contains("Mission \"15\"", scene.Screen());
            var levels = GameManager.ins.GetCampaignLevel().data;
            Assert.Equal(star, levels[0].star);
            Assert.Equal(2, levels.Count);
            Assert.Equal(0, GameManager.ins.GetMaxCampaignLevelPass());
        }
        Assert.Equal(1, GameManager.ins.WinNewCampaign);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StagesOpenFromTheBestLevelAndLockedOnesDoNothing()
    {
        var scene = Start.Scene();
        Passed(19, 3);
        Tap(scene, "Campaign");
        // With a best pass of 18, Stage 2 stays shut and the map does not open.
        Tap(scene, "Stage 2");
        Assert.DoesNotContain("LevelMap", scene.Screen());

        Passed(20, 3);
        Tap(scene, "CloseCampaign");
        Tap(scene, "Campaign");
        // With a best pass of 19, Stage 2 opens and Stage 3 stays shut.
        Tap(scene, "Stage 3");
        Assert.DoesNotContain("LevelMap", scene.Screen());
        Tap(scene, "Stage 2");
        Assert.Contains("StageStars \"0/40", scene.Screen());
        Tap(scene, "Level2");
        Assert.DoesNotContain("OnPlay", scene.Screen());
        Tap(scene, "Level1");
        scene.Wait(3.5f);
        // Stage 2's first level is index 20, so each stage holds twenty levels. Level2 of that
        // stage is still locked.
        Assert.Equal(20, CampaignController.ins.curIndex);
        Assert.Contains("fighter Enemy", scene.Screen());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StageRewardNeedsTheStarsAndPaysOnce()
    {
        var scene = Start.Scene();
        // heSo is set to 2 before the reward is claimed, and the paid amounts are asserted with
        // that value.
        GameManager.ins.heSo = 2;
        Passed(13, 3);
        Tap(scene, "Campaign");
        Tap(scene, "Stage 1");
        // 13 levels at 3 stars give 39 stars, which is not enough. 14 give 42, which opens the
        // reward.
        Tap(scene, "StageReward");
        Assert.DoesNotContain("RewardPopup", scene.Screen());

        Passed(14, 3);
        Tap(scene, "StageReward");
        string popup = scene.Screen();
        Assert.Contains("RewardCoin \"1000\"", popup);
        Assert.Contains("RewardGem \"10\"", popup);
        Assert.Equal((1000, 10), (GameManager.ins.GetCoin(), GameManager.ins.GetGem()));
        Tap(scene, "RewardPopup");
        Assert.DoesNotContain("RewardPopup", scene.Screen());
        // A second tap after the claim shows nothing and pays nothing, and stage 0 is marked as
        // rewarded.
        Tap(scene, "StageReward");
        Assert.DoesNotContain("RewardPopup", scene.Screen());
        Assert.Equal((1000, 10), (GameManager.ins.GetCoin(), GameManager.ins.GetGem()));
        Assert.True(GameManager.ins.GetStageReward()[0]);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HomeBetweenRoundsOrOpponentsLeavesNoFightBehind()
    {
        var scene = Start.Scene();
        Tap(scene, "Campaign");
        Tap(scene, "Stage 1");
        Tap(scene, "Level1");
        scene.Wait(3.5f);
        Enemy().TakenDamageBody(100000);
        // Home is pressed 0.9 s after the first round is won, which is before the next round
        // starts.
        scene.Wait(0.9f);
        Assert.Contains("PlayerRound1 sprite RoundWon", scene.Screen());
        Tap(scene, "Pause");
        Tap(scene, "Home");
        scene.Wait(1.5f);
        string home = scene.Screen();
        Assert.DoesNotContain("WaitToFight", home);
        Assert.DoesNotContain("fighter", home);

        Tap(scene, "Survival");
        scene.Wait(2);
        Enemy().TakenDamageBody(100000);
        scene.Wait(0.9f);
        Assert.Equal(1, GameManager.ins.WinSurvivalCount);
        // One survival win counts toward WinSurvivalCount while curIndex is still 0.
        Assert.Equal(0, SurvivalController.ins.curIndex);
        Tap(scene, "Pause");
        Tap(scene, "Home");
        scene.Wait(1.5f);
        Assert.DoesNotContain("fighter", scene.Screen());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TestOpensEveryLevelWithItsSavedEntry()
    {
        var scene = Start.Scene();
        Tap(scene, "Test");
        Tap(scene, "Campaign");
        Tap(scene, "Stage 20");
        // Test mode opens Stage 20 with no lock shown.
        Assert.DoesNotContain("Lock", scene.Screen());
        Tap(scene, "BackToStages");
        Tap(scene, "Stage 1");
        Assert.Contains("CampaignWin", Match(scene, "Level2", 0));
        var levels = GameManager.ins.GetCampaignLevel().data;
        // In test mode the level list holds all 400 levels, twenty stages of twenty, and a win
        // with no damage gives 3 stars.
        Assert.Equal(400, levels.Count);
        Assert.Equal((LevelType.Pass, 3), (levels[1].lvType, levels[1].star));
        Assert.Empty(Engine.Errors);
    }
}
