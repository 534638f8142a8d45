/*
 * Starts campaign Level1 and checks combat: winning with keys, looking up combos, damage rules, AI
 * choices by distance, the round timer, first strike and held buttons. Fight starts the level,
 * waits 3.5 s for the fighters, and hands back the live Player and Enemy from GameController's
 * caches for the test to change directly. Most tests turn off the enemy AI and set critRate to 0,
 * so that damage and triggers come out the same on every run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests
{
    private static Scene Fight(out Player player, out Enemy enemy, bool android = false)
    {
        // android selects the scene's on-screen button input, which the held-button test reads
        // through ETCInput.
        var scene = Start.Scene(android: android);
        scene.Run("tap Campaign");
        scene.Run("tap Stage 1");
        scene.Run("tap Level1");
        scene.Wait(3.5f);
        player = GameController.ins.playerCache.GetComponent<Player>();
        enemy = GameController.ins.enemyCache.GetComponent<Enemy>();
        return scene;
    }

    [Fact]
    public void AMatchIsWonByKeys()
    {
        var scene = Fight(out var player, out var enemy);
        bool sawDead = false;
        // Stops as soon as the win screen shows. The cap of 150 presses, 0.6 s apart, keeps a
        // stuck match from looping without end.
        for (int i = 0; i < 150 && scene.FindActive<OnCampaignWinUI>("CampaignWin") == null; i++)
        {
            scene.Run("key J");
            scene.Wait(0.6f);
            // A dead enemy that is still shown must be playing IsFallOverDie.
            if (enemy.curHealth <= 0 && enemy.gameObject.activeSelf)
            {
                sawDead = true;
                Assert.Equal("IsFallOverDie", enemy.anim.animator.LastTrigger);
            }
        }

        string screen = scene.Screen();
        Assert.True(sawDead);
        Assert.Contains("CampaignWin", screen);
        Assert.Contains("PlayerRound1 sprite RoundWon", screen);
        Assert.Contains("PlayerRound2 sprite RoundWon", screen);
        Assert.Contains("EnemyHealthBar fill 0.00", screen);
        // The slow motion after the killing blow must be over by the time the win screen shows.
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CombosAreFoundByTheirLongestKnownStart()
    {
        var data = Scene.Load<ComboData>("ComboData");
        Combo Find(params Command[] coms) => GameHelper.GetCombo(coms.ToList(), data);

        // The lookup returns the longest known start. Forward, Attack is Is_forward1 with no
        // follow-up, and one more Attack makes it a chain with isNext set.
        Assert.Equal("Is_forward1", Find(Command.Forward, Command.Attack).parameter);
        Assert.False(Find(Command.Forward, Command.Attack).isNext);
        Assert.True(Find(Command.Forward, Command.Attack, Command.Attack).isNext);
        Assert.Equal(JumpType.JumpKick, Find(Command.Up, Command.Kick).jumpType);
        Assert.Equal("IsPunch", Find(Command.Attack, Command.Attack, Command.Attack).parameter);
        Assert.Equal("IsMoveBack", Find(Command.BackWard, Command.Kick).parameter);
        // A sequence that starts with None, or an empty one, finds IsIdle.
        Assert.Equal("IsIdle", Find(Command.None, Command.Attack).parameter);
        Assert.Equal("IsIdle", Find().parameter);
    }

    [Fact]
    public void HitsFollowTheDamageRules()
    {
        var scene = Fight(out var player, out var enemy);
        enemy.ai.enabled = false;
        // 10000 health keeps the enemy alive through every test blow, and critRate 0 removes
        // chance from the damage.
        enemy.curHealth = 10000;
        player.critRate = 0;
        var hurt = enemy.anim.skillState;
        string reaction = null;
        // Sets the combo count and the trigger, then reads the enemy's reaction after 0.3 s. The
        // extra 1.8 s lets both fighters recover before the next hit, and the method returns the
        // health the hit took.
        float Hit(string trigger, int comboCount = 0)
        {
            float before = enemy.curHealth;
            player.anim.skillState.comboCount = comboCount;
            player.anim.animator.SetTrigger(trigger);
            scene.Wait(0.3f);
            reaction = enemy.anim.animator.LastTrigger;
            scene.Wait(1.8f);
            return before - enemy.curHealth;
        }

        // A plain punch does 60, and as the match's first blow it sets isFirstStrike.
        Assert.Equal(60f, Hit("IsPunch"), 3);
        Assert.True(GameController.ins.isFirstStrike);
        Assert.Equal("IsGetHit", reaction);
        player.critRate = 1;
        // A sure crit does 90 (60 × 1.5), and a block cuts the punch to 12, one fifth of 60.
        Assert.Equal(90f, Hit("IsPunch"), 3);
        enemy.anim.animator.SetTrigger("IsBlock");
        Assert.Equal(12f, Hit("IsPunch"), 3);
        player.critRate = 0;
        player.bodyDamagePlus = 0.5f;
        enemy.bodyDamageAbate = 0.2f;
        // body plus 0.5 and body abate 0.2 give 60 × 1.5 × 0.8 = 72.
        Assert.Equal(72f, Hit("IsPunch"), 3);
        player.legDamagePlus = 0.25f;
        enemy.legDamageAbate = 0.2f;
        player.oneWeaponPlus = 0.1f;
        // The kick takes the leg plus (×1.25), the leg abate (×0.8) and the weapon plus (×1.1)
        // inside the product asserted here.
        Assert.Equal(60f * 0.8f * 0.9f * 1.25f * 0.8f * 1.1f, Hit("IsKick"), 3);

        hurt.jumpType = JumpType.Jump;
        enemy.anim.animator.SetTrigger("IsJump");
        Hit("IsPunch");
        // An enemy in a jump reacts with IsJumpHit whatever the combo count, and a hit at
        // comboCount 2 raises maxCombo to 3.
        Assert.Equal("IsJumpHit", reaction);
        Hit("IsPunch", 2);
        Assert.Equal("IsJumpHit", reaction);
        Assert.Equal(3, player.anim.skillState.maxCombo);

        // The killing blow: the enemy falls, a pause holds through the slow motion, the next
        // round keeps the match's longest combo.
        enemy.curHealth = 1;
        player.anim.animator.SetTrigger("IsPunch");
        scene.Wait(0.3f);
        Assert.Equal("IsFallOverDie", enemy.anim.animator.LastTrigger);
        scene.Run("tap Pause");
        scene.Wait(1f);
        // A pause during the slow motion holds timeScale at 0, and after Resume it comes back to
        // 1.
        Assert.Equal(0f, Time.timeScale);
        scene.Run("tap Resume");
        scene.Wait(3f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("PlayerRound1 sprite RoundWon", scene.Screen());
        // The next round restores the enemy's health, and the campaign keeps 4 as the match's
        // longest combo.
        Assert.Equal(enemy.maxHealth, enemy.curHealth);
        Assert.Equal(4, CampaignController.ins.GetMaxCombo());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheAiPicksItsTableByDistance()
    {
        var scene = Fight(out var player, out var enemy);
        // Puts the player at x and gives the AI 1.5 s to settle. It then records the enemy's
        // triggers for 600 frames, without idle and hit reactions, so only the AI's own choices
        // remain.
        HashSet<string> Plays(float x)
        {
            player.transform.position = new Vector3(x, 0, 0);
            scene.Wait(1.5f);
            var seen = new HashSet<string>();
            for (int i = 0; i < 600; i++)
            {
                scene.Wait(Scene.Frame);
                seen.Add(enemy.anim.animator.LastTrigger);
            }
            seen.ExceptWith(new[] { "IsIdle", "IsGetHit", "IsJumpHit" });
            return seen;
        }

        // The Normal weapon's bands: beyond 8 it closes in, within 0.5 it fights from NearCombo,
        // between 0.5 and 2.5 from the table of its last exchange.
        var far = Plays(-9f);
        Assert.NotEmpty(far);
        Assert.Subset(new HashSet<string> { "Is_move_forward1", "DoubleMoveForward", "IsJumpForward" }, far);
        var near = Plays(0.3f);
        Assert.NotEmpty(near);
        Assert.Subset(new HashSet<string> { "IsPunch", "IsBackAttack", "IsKick", "IsBlock" }, near);
        var exchange = Plays(-0.6f);
        // Between the bands, the AI plays from the table of its last exchange, so only one of
        // these moves is required.
        Assert.Contains(exchange, s => s == "IsLowKick" || s == "Is_forward1" || s == "IsJumpBack");
    }

    [Fact]
    public void TheTimerRunningOutLosesTheRound()
    {
        var scene = Fight(out var player, out var enemy);
        for (int i = 0; i < 100; i++)
        {
            // 100 one-second ticks run the round timer down to 0, with both fighters still alive,
            // and the round goes to the enemy.
            Engine.Tick(1f);
        }
        string screen = scene.Screen();
        Assert.Contains("Timer \"0\"", screen);
        Assert.Contains("EnemyRound1 sprite RoundWon", screen);
        Assert.Contains("PlayerRound1 sprite RoundOpen", screen);
        Assert.True(player.curHealth > 0 && enemy.curHealth > 0);
        // Another 105 s lets the second round time out too, which loses the match.
        for (int i = 0; i < 105; i++)
        {
            Engine.Tick(1f);
        }
        Assert.NotNull(scene.FindActive<OnCampaignLoseUI>("CampaignLose"));
    }

    [Fact]
    public void FirstStrikeIsOnlyTheMatchsFirstBlowAndEachBlowOfAChainCountsAtItsOwnRate()
    {
        var scene = Fight(out var player, out var enemy);
        enemy.ai.enabled = false;
        player.critRate = 0;
        // The player takes the match's first blow and then loses the round, so first strike can no
        // longer go to the player.
        player.TakenDamageBody(10);
        player.TakenDamageBody(100000);
        scene.Wait(5f);
        Assert.Contains("EnemyRound1 sprite RoundWon", scene.Screen());
        // The AI is turned off again and both fighters' health is set again, because the new round
        // has started.
        enemy.ai.enabled = false;
        enemy.curHealth = enemy.maxHealth = 10000;
        player.curHealth = player.maxHealth;

        // D J J: Is_forward1 (rate 1.1) chains into DoubleForwardAttack (rate 1.4).
        var blows = new List<float>();
        scene.Run("key D");
        scene.Run("key J");
        scene.Run("key J");
        for (int i = 0; i < 90; i++)
        {
            float before = enemy.curHealth;
            scene.Wait(Scene.Frame);
            if (enemy.curHealth < before) blows.Add(before - enemy.curHealth);
        }
        // Each blow of D J J is counted at its own rate: 60 × 1.1 = 66, then 60 × 1.4 = 84, and
        // neither gets a first-strike bonus.
        Assert.Equal(new[] { 66f, 84f }, blows.Select(b => (float)System.Math.Round(b, 3)));
        Assert.False(GameController.ins.isFirstStrike);
    }

    [Fact]
    public void HeldPunchAndKickButtonsQueueOneBlowEach()
    {
        var scene = Fight(out _, out _, android: true);
        var input = GameController.ins.playerCache.GetComponent<GetCommandInput>();
        ETCInput.SetButton("Punch", true);
        ETCInput.SetButton("Kick", true);
        int queued = 0;
        // last is set again after every frame, so only growth of coms is added up. A shrink from
        // commands being used counts as 0.
        for (int i = 0, last = input.coms.Count; i < 60; i++, last = input.coms.Count)
        {
            scene.Wait(Scene.Frame);
            queued += System.Math.Max(0, input.coms.Count - last);
        }
        // Buttons held for 60 frames queue one punch and one kick in all, not one per frame.
        Assert.Equal(2, queued);
    }

    [Fact]
    public void AKnockedDownPlayerGetsUpAndFightsBack()
    {
        var scene = Fight(out var player, out var enemy);
        // Waits up to 10 s for the enemy to knock the player into IsJumpHit.
        for (int i = 0; i < 100 && player.anim.animator.LastTrigger != "IsJumpHit"; i++)
        {
            scene.Wait(0.1f);
        }
        Assert.Equal("IsJumpHit", player.anim.animator.LastTrigger);
        var played = new HashSet<string>();
        // Pressing J every 0.1 s for 15 s must get a punch played and must damage the enemy after
        // the player gets up.
        for (int i = 0; i < 150; i++)
        {
            scene.Run("key J");
            scene.Wait(0.1f);
            played.Add(player.anim.animator.LastTrigger);
        }
        Assert.Contains("IsPunch", played);
        Assert.True(enemy.curHealth < enemy.maxHealth);
    }
}
