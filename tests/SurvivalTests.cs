/*
 * Plays survival runs by dealing damage straight to the cached player and enemy, then letting
 * scene time pass so the controller can react. Each win moves to the next level, heals the player
 * by a tenth of max health and adds a rising coin amount; the first step raises enemy health from
 * 400 to 420. A loss shows the mission and prize amounts and pays both. The second case checks
 * where a run starts from a high record, that healing stops at max health, and the prize when a
 * run sets a new record.
 */
using UnityEngine;
using Xunit;

public class SurvivalTests
{
    private static Player Player() => GameController.ins.playerCache.GetComponent<Player>();
    private static Enemy Enemy() => GameController.ins.enemyCache.GetComponent<Enemy>();

    private static void Win(Scene scene)
    {
        // The damage is far above any enemy health used here, and the two-second wait lets the
        // next level start.
        Enemy().TakenDamageBody(100000);
        scene.Wait(2);
    }

    [Fact]
    public void RunWinsTwoLevelsThenLosesAndRetryStartsFourBelowTheBest()
    {
        var scene = Start.Scene();
        scene.Run("tap Survival");
        scene.Wait(2);
        Assert.Equal(0, SurvivalController.ins.curIndex);
        Assert.Equal(400, Enemy().maxHealth);
        float max = Player().maxHealth;
        Player().TakenDamageBody(max / 2);
        scene.Wait(1);
        float health = Player().curHealth;

        Win(scene);
        Assert.Equal(1, SurvivalController.ins.curIndex);
        Assert.Equal(420, Enemy().maxHealth);
        Assert.Equal(health + max * 0.1f, Player().curHealth, 2);
        // Level coins run 20, 22, 24, so two wins give 42 and three levels give 66, which the loss
        // screen shows as Mission.
        Assert.Equal(20 + 22, GameController.ins.coinGetInLevel);
        Win(scene);
        Assert.Equal(health + max * 0.2f, Player().curHealth, 2);
        Assert.Equal(20 + 22 + 24, GameController.ins.coinGetInLevel);
        Assert.Equal(2, GameManager.ins.WinSurvivalCount);
        Assert.Equal(2, GameManager.ins.Win10AllMode);
        scene.Wait(1);
        Assert.Contains("Timer \"99\"", scene.Screen());

        Player().TakenDamageBody(100000);
        scene.Wait(1);
        string screen = scene.Screen();
        Assert.Contains("Mission \"66\"", screen);
        // The prize of 30 plus the 66 mission coins gives the balance of 96.
        Assert.Contains("Prize \"30\"", screen);
        Assert.DoesNotContain("fighter", screen);
        Assert.Equal(96, GameManager.ins.GetCoin());
        Assert.Equal(2, GameManager.ins.GetMaxSurvivalLevelPass());

        // Retry from a record of 2 starts at level 0 with full health and only the first level's
        // 20 coins.
        Assert.True(scene.Tap("Retry"));
        scene.Wait(2);
        Assert.Equal(0, SurvivalController.ins.curIndex);
        Assert.Equal(max, Player().curHealth);
        Assert.Equal(20, GameController.ins.coinGetInLevel);

        // Setting count to 1 ends the run during the wait with a zero prize; the 20 coins earned
        // are still added, and the record of 2 is kept.
        OnPlayManager.ins.count = 1;
        scene.Wait(1.5f);
        Assert.Contains("Prize \"0\"", scene.Screen());
        Assert.Equal(2, GameManager.ins.GetMaxSurvivalLevelPass());
        Assert.Equal(96 + 20, GameManager.ins.GetCoin());
        Assert.True(scene.Tap("Ok"));
        scene.Wait(0.5f);
        Assert.Contains("[Survival]", scene.Screen());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StartIsClampedHealIsCappedAndRecordBonusIsCapped()
    {
        var scene = Start.Scene();
        GameManager.ins.SetMaxSurvivalLevelPass(70);
        scene.Run("tap Survival");
        scene.Wait(2);
        // A record of 70 starts the run at level 60, whose enemy data holds 1600 health.
        Assert.Equal(60, SurvivalController.ins.curIndex);
        Assert.Equal(1600, Enemy().data.health);

        Player().TakenDamageBody(Player().maxHealth * 0.05f);
        scene.Wait(1);
        Win(scene);
        Assert.Equal(61, SurvivalController.ins.curIndex);
        // Healing a tenth of max health after losing a twentieth stops at max health.
        Assert.Equal(Player().maxHealth, Player().curHealth);

        // With the stored record dropped to 0 just before dying, level 61 becomes the new record,
        // and the screen shows a prize of 600.
        GameManager.ins.SetMaxSurvivalLevelPass(0);
        Player().TakenDamageBody(100000);
        scene.Wait(1);
        Assert.Contains("Prize \"600\"", scene.Screen());
        Assert.Equal(61, GameManager.ins.GetMaxSurvivalLevelPass());
        Assert.Empty(Engine.Errors);
    }
}
