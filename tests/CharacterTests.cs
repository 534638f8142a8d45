/*
 * Opens the character screen and checks the combos its two preview fighters play, read from each
 * Animator's LastTrigger. A tapped combo plays and then returns to IsIdle within 0.6 s. Double
 * combos trigger their second part after a delay, and PlayCombo plays the list entry at the given
 * scroll position. The top preview also plays a random combo of its own after a delay.
 */
using UnityEngine;
using Xunit;

public class CharacterTests
{
    [Fact]
    public void CharacterScreenPlaysCombosOnThePreview()
    {
        var scene = Start.Scene();
        scene.Run("tap Character");
        // Time.time at opening is taken as the start of the random-combo timer, since the first
        // random combo plays on opening.
        float opened = Time.time;
        var preview = scene.FindActive<Animator>("Preview");

        scene.Run("tap ShowKick");
        Assert.Equal("IsKick", preview.LastTrigger);
        scene.Wait(0.6f);
        Assert.Equal("IsIdle", preview.LastTrigger);
        scene.Run("tap ShowPunch");
        Assert.Equal("IsPunch", preview.LastTrigger);
        scene.Wait(0.6f);

        // The list's button plays the entry under the pointer on the list's fighter, each time it is tapped.
        var listPreview = scene.FindActive<Animator>("ListPreview");
        // The scroll position chooses which list entry PlayCombo plays. Here 0.4 gives Is_forward1
        // and 0.6 gives IsJump.
        scene.Run("scroll ComboList 0.4");
        scene.Run("tap PlayCombo");
        Assert.Equal("Is_forward1", listPreview.LastTrigger);
        scene.Wait(0.6f);
        Assert.Equal("IsIdle", listPreview.LastTrigger);
        scene.Run("scroll ComboList 0.6");
        scene.Run("tap PlayCombo");
        Assert.Equal("IsJump", listPreview.LastTrigger);
        scene.Wait(0.6f);
        Assert.Equal("IsIdle", listPreview.LastTrigger);

        // A random combo comes 3.5 to 5 s after the last one (the first played on opening).
        while (preview.LastTrigger == "IsIdle" && Time.time - opened < 6)
        {
            scene.Wait(Scene.Frame);
        }
        // The upper bound of 5.05 leaves one polling frame of slack past 5 s.
        Assert.InRange(Time.time - opened, 3.5f, 5.05f);
        Assert.Contains(preview.LastTrigger, new[] { "IsPunch", "Is_forward1", "IsBackAttack", "IsKick" });
        Assert.Contains("preview playing " + preview.LastTrigger, scene.Screen());
        scene.Run("tap CloseCharacter");
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PreviewChainsTheDoubleAttackAndTheDoubleMoveThenIdles()
    {
        var scene = Start.Scene();
        scene.Run("tap Character");
        var preview = scene.FindActive<Animator>("Preview");

        // The double attack plays Is_forward1, then DoubleForwardAttack after 0.3 s, then IsIdle
        // after another 0.5 s.
        scene.Run("tap ShowDoubleAttack");
        Assert.Equal("Is_forward1", preview.LastTrigger);
        scene.Wait(0.3f);
        Assert.Equal("DoubleForwardAttack", preview.LastTrigger);
        scene.Wait(0.5f);
        Assert.Equal("IsIdle", preview.LastTrigger);

        // The double move starts later than the double attack: Is_move_forward1 shows at 0.3 s and
        // DoubleMoveForward 0.25 s after that.
        scene.Run("tap ShowDoubleMove");
        scene.Wait(0.3f);
        Assert.Equal("Is_move_forward1", preview.LastTrigger);
        scene.Wait(0.25f);
        Assert.Equal("DoubleMoveForward", preview.LastTrigger);
        scene.Wait(0.5f);
        Assert.Equal("IsIdle", preview.LastTrigger);

        // The list's entry 4 (Forward, Forward) chains the same way on the list's fighter.
        var listPreview = scene.FindActive<Animator>("ListPreview");
        scene.Run("scroll ComboList 0.2667");
        scene.Run("tap PlayCombo");
        Assert.Equal("Is_move_forward1", listPreview.LastTrigger);
        // The list's fighter reaches DoubleMoveForward 0.55 s after the tap, which is the same as
        // the top preview's 0.3 + 0.25.
        scene.Wait(0.55f);
        Assert.Equal("DoubleMoveForward", listPreview.LastTrigger);
        scene.Wait(0.5f);
        Assert.Equal("IsIdle", listPreview.LastTrigger);
        Assert.Empty(Engine.Errors);
    }
}
