/*
 * Drives boss mode through the scene's tap, wait and screen calls and checks the saved boss data,
 * coins, the boss health bar and hazards across wins, losses, retries and switches of mode. The
 * helpers read the live boss and player from GameController's caches, so they are valid only after
 * Fight has started a fight. Fight taps a boss and waits 3.05 s before the test acts, and Hurt
 * takes a share of the boss's maxHealth and waits 0.5 s for the screens to follow. Each test
 * starts its own scene and runs its steps in order, since each step depends on the state left by
 * the one before.
 */
using UnityEngine;
using Xunit;

public class BossTests
{
    private static Boss Boss() => GameController.ins.bossCache.GetComponent<Boss>();
    private static Player Player() => GameController.ins.playerCache.GetComponent<Player>();
    /// <summary>
    /// Reads boss i's saved entry, where index 0 is the one tapped as "Boss1".
    /// </summary>
    private static BossLevelInfor Saved(int i) => GameManager.ins.BossInfor.data[i];

    private static void Fight(Scene scene, string boss)
    {
        scene.Run("tap " + boss);
        scene.Wait(3.05f);
    }

    private static void Hurt(Scene scene, float share)
    {
        // A share of 1.1 deals more than the boss's full health, so the fight is sure to end.
        Boss().TakenDamageBody(Boss().maxHealth * share);
        scene.Wait(0.5f);
    }

    /// <summary>
    /// Marks the given boss indexes unlocked in a copy of BossInfor and writes it back, so a test
    /// can fight bosses it has not beaten.
    /// </summary>
    private static void Unlock(params int[] bosses)
    {
        var data = GameManager.ins.BossInfor;
        foreach (int i in bosses)
        {
            data.data[i].lvType = LevelType.Unlock;
        }
        GameManager.ins.BossInfor = data;
    }

    [Fact]
    public void BeatBossOneUnlocksTwoAndALostFightResumesAtTheBossHealth()
    {
        var scene = Start.Scene();
        scene.Run("tap BossMode");
        scene.Run("tap Boss2");
        scene.Wait(2);
        // Boss2 is locked at the start, so tapping it must not start play.
        Assert.DoesNotContain("OnPlay", scene.Screen());

        Fight(scene, "Boss1");
        Assert.Contains("BossHealth", scene.Screen());
        Hurt(scene, 1.1f);
        scene.Wait(3);
        string screen = scene.Screen();
        Assert.Contains("Mission \"300\"", screen);
        Assert.Contains("Prize \"25\"", screen);
        Assert.Equal(LevelType.Pass, Saved(0).lvType);
        Assert.Equal(LevelType.Unlock, Saved(1).lvType);
        // 325 is the Mission 300 plus the Prize 25 shown on the win screen, and the reward video
        // doubles the total to 650.
        Assert.Equal(325, GameManager.ins.GetCoin());
        Assert.True(scene.Tap("RewardVideo"));
        Assert.Equal(650, GameManager.ins.GetCoin());
        Assert.Contains("[Boss20]", scene.Screen());

        Fight(scene, "Boss2");
        // A fresh Boss2 starts at 1800 health, and losing after 0.4 of it is gone saves percent
        // 0.6.
        Assert.Equal(1800, Boss().curHealth);
        Hurt(scene, 0.4f);
        // With the first strike flag set, the lose screen pays 20 coins, which takes the total
        // from 650 to 670.
        GameController.ins.isFirstStrike = true;
        Player().TakenDamageBody(100000);
        scene.Wait(3);
        Assert.Contains("BossLose", scene.Screen());
        Assert.Equal(0.6f, Saved(1).percent, 3);
        Assert.True(scene.Tap("Ok"));
        Assert.Equal(670, GameManager.ins.GetCoin());
        Assert.Contains("Coin \"670\"", scene.Screen());
        Fight(scene, "Boss2");
        // Boss2 comes back at its saved share: 0.6 × 1800 = 1080.
        Assert.Equal(1080, Boss().curHealth, 1);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BossBarShowsTheBandOfTheHealthAndItsFill()
    {
        var scene = Start.Scene();
        scene.Run("tap BossMode");
        Fight(scene, "Boss1");
        var bar = OnPlayManager.ins;
        // The asserted values fit five bands of a fifth of the health each. At full health the bar
        // shows color 0, full, over color 1. With 0.5 left it is in the third band, color 2 at
        // half fill over color 3. With 0.1 left it is in the last band, color 4 at half fill with
        // an empty bar below.
        Assert.Equal(bar.bossHealthColors[0], bar.bossHealthBar1.color);
        Assert.Equal(bar.bossHealthColors[1], bar.bossHealthBar2.color);
        Assert.Equal(1, bar.bossHealthBar1.fillAmount, 3);

        Hurt(scene, 0.5f);
        Assert.Equal(bar.bossHealthColors[2], bar.bossHealthBar1.color);
        Assert.Equal(0.5f, bar.bossHealthBar1.fillAmount, 3);
        Assert.Equal(bar.bossHealthColors[3], bar.bossHealthBar2.color);
        Assert.Equal(1, bar.bossHealthBar2.fillAmount);

        // A blow to the player between two to the boss leaves the boss bar where it was.
        Player().TakenDamageBody(50);
        scene.Wait(0.5f);
        Boss().TakenDamageBody(Boss().maxHealth * 0.1f);
        // The check comes one frame after the hit, so the fill may still be moving down from 0.5
        // but must not have jumped.
        scene.Wait(Scene.Frame);
        Assert.Equal(bar.bossHealthColors[2], bar.bossHealthBar1.color);
        Assert.InRange(bar.bossHealthBar1.fillAmount, 0, 0.5f);
        scene.Wait(0.5f);

        Hurt(scene, 0.3f);
        Assert.Equal(bar.bossHealthColors[4], bar.bossHealthBar1.color);
        Assert.Equal(0.5f, bar.bossHealthBar1.fillAmount, 3);
        Assert.Equal(0, bar.bossHealthBar2.fillAmount);

        Hurt(scene, 0.2f);
        scene.Wait(1);
        Assert.Equal(0, bar.bossHealthBar1.fillAmount);
        Assert.Contains("BossWin", scene.Screen());
    }

    [Fact]
    public void OnlyAHurtBossResumesFromTheMapOrRetryAndAPassedBossPlaysAtFull()
    {
        var scene = Start.Scene();
        scene.Run("tap BossMode");
        Fight(scene, "Boss1");
        Hurt(scene, 1.1f);
        scene.Wait(3);
        scene.Tap("Continue");

        Fight(scene, "Boss2");
        Player().TakenDamageBody(100000);
        scene.Wait(3);
        // A loss that does no damage leaves percent at 1, so the next fight starts at full health.
        Assert.Equal(1, Saved(1).percent);
        scene.Tap("Ok");
        Fight(scene, "Boss2");
        Assert.Equal(Boss().maxHealth, Boss().curHealth);
        Hurt(scene, 0.25f);
        Player().TakenDamageBody(100000);
        scene.Wait(3);
        Assert.Equal(0.75f, Saved(1).percent, 3);
        // Retry resumes at the 0.75 just saved and does not reset to full health.
        Assert.True(scene.Tap("Retry"));
        scene.Wait(0.5f);
        Assert.Equal(0.75f * Boss().maxHealth, Boss().curHealth, 1);
        Player().TakenDamageBody(100000);
        scene.Wait(3);
        scene.Tap("Ok");

        Fight(scene, "Boss1");
        // A boss that has been passed starts at full health with a full bar, even though a saved
        // percent exists.
        Assert.Equal(Boss().maxHealth, Boss().curHealth);
        Assert.Equal(1, OnPlayManager.ins.bossHealthBar1.fillAmount, 3);
    }

    [Fact]
    public void HazardHurtsTheBodyUntilItStopsAndNeitherModeCarriesIntoTheOther()
    {
        var scene = Start.Scene();
        Unlock(2, 3);
        scene.Run("tap BossMode");
        scene.Run("tap Boss4");
        scene.Wait(2);
        // On Boss4 the hazard has damage 0.1, and after 2 s the player is at 900 of the 1000
        // health that Boss3 starts with.
        Assert.Equal(0.1f, EnvironmentController.ins.damage, 3);
        Assert.Equal(900, Player().curHealth, 1);
        scene.Wait(1.1f);
        Player().TakenDamageBody(100000);
        scene.Wait(3);
        // Once the player dies, no EnvironmentDamage object is left and the thunder flag is off.
        Assert.Null(Object.FindObjectOfType<EnvironmentDamage>());
        Assert.False(EnvironmentController.ins.isThunder);
        Assert.True(scene.Tap("Retry"));
        scene.Wait(0.5f);
        // Retry starts the hazard over, and the player is again at 900 after 0.5 s.
        Assert.Equal(900, Player().curHealth, 1);
        scene.Wait(1);
        Hurt(scene, 1.1f);
        Assert.Null(Object.FindObjectOfType<EnvironmentDamage>());
        scene.Wait(3);
        scene.Tap("Continue");

        Fight(scene, "Boss3");
        Assert.True(EnvironmentController.ins.isCantJump);
        Assert.Equal(1000, Player().curHealth);
        scene.Run("key W");
        scene.Wait(0.45f);
        // Boss3 sets isCantJump, so W does not trigger a jump.
        Assert.NotEqual("IsJump", Player().GetComponent<Animator>().LastTrigger);
        Player().TakenDamageBody(100000);
        scene.Wait(3);
        scene.Tap("Ok");
        scene.Run("tap CloseBoss");
        scene.Run("tap Campaign");
        scene.Run("tap Stage 1");
        Fight(scene, "Level1");
        Assert.False(EnvironmentController.ins.isCantJump);
        // The campaign level clears the boss's no-jump rule, puts the player at x = -0.6, and lets
        // W jump again.
        Assert.Equal(-0.6f, Player().transform.position.x, 3);
        scene.Run("key W");
        scene.Wait(0.45f);
        Assert.Equal("IsJump", Player().GetComponent<Animator>().LastTrigger);

        // Two deaths of 4 s each end both rounds of the campaign match, so its lose screen shows
        // before Ok is tapped.
        for (int round = 0; round < 2; round++)
        {
            Player().TakenDamageBody(100000);
            scene.Wait(4);
        }
        scene.Tap("Ok");
        scene.Run("tap CloseCampaign");
        scene.Run("tap BossMode");
        Fight(scene, "Boss1");
        Hurt(scene, 1.1f);
        scene.Wait(3);
        // After the trip through the campaign, a Boss1 win still pays Prize 25.
        Assert.Contains("Prize \"25\"", scene.Screen());
        Assert.Empty(Engine.Errors);
    }
}
