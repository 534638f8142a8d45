/*
 * Plays fighting combos on a Spine skeleton whose states are chosen by an Animator. ShowAnimation
 * maps a command list to a Combo, fires its trigger and stores whether a follow-up part is
 * pending. Spine callbacks then either chain that follow-up or return to idle. When marked as the
 * centre-map display, Update feeds random command lists on a timer.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
public class GraphicAnimationShow : MonoBehaviour
{
    public Animator animator;
    public ComboData comboData;
    public SkeletonAnimation graphic;
    /// <summary>
    /// ShowAnimation sets this flag. The first matching callback clears it, so a follow-up plays at
    /// most once per combo.
    /// </summary>
    private bool isNext = false;
    public string prefix;
    public bool isCenterMap = false;
    private float timeCount;
    public float timePlayAnim = 4;
    private void Start()
    {
        graphic.AnimationState.Complete += OnComplete;
        graphic.AnimationState.Start += OnStart;
        graphic.AnimationState.Event += OnEvent;
    }

    private void OnEvent(TrackEntry trackEntry, Spine.Event e)
    {
        string animName = trackEntry.animation.name;
        // Removes the configured prefix from the animation name, so prefix "hero" turns
        // "hero_forward1" into "_forward1". This local hides the field of the same name.
        var prefix = animName.Replace(this.prefix, string.Empty);
        if (e.data.name == "call")
        {
            switch (prefix)
            {
                case "_forward1":
                if (isNext == true)
                {
                    isNext = false;
                    // Clearing the tracks stops the running Spine animation before the Animator
                    // switches to the double attack.
                    graphic.AnimationState.ClearTracks();
                    animator.SetTrigger("DoubleForwardAttack");
                }
                    break;
                default:
                    break;

            }
        }
    }

    private void OnStart(TrackEntry trackEntry)
    {

    }

    private void OnComplete(TrackEntry trackEntry)
    {

        string animName = trackEntry.animation.name;
        var animerNamePrefix = animName.Replace(prefix, string.Empty);
        if (animerNamePrefix == "_move_forward1" && isNext == true)
        {
            isNext = false;
            animator.SetTrigger("DoubleMoveForward");
        }
        else
        {
            // Every other completion goes back to idle, including "_move_forward1" when no
            // follow-up is pending.
            animator.SetTrigger("IsIdle");
        }
    }

    public void ShowAnimation(List<Command> coms)
    {
        Combo obj = GameHelper.GetCombo(coms, comboData);
        animator.SetTrigger(obj.parameter);
        isNext = obj.isNext;
    }
    private void Update()
    {
        if(isCenterMap == false)
        {
            return;
        }
        if(timeCount <= 0)
        {

            List<Command> com1 = new List<Command>();
            // Random.value lies between 0 and 1, so the branches below have these chances: attack
            // 10%, forward+attack 20%, backward+attack 15%, forward+attack+attack 40%, kick 15%.
            var rand = Random.value;
            if(rand < 0.1f)
            {
                com1.Add(Command.Attack);
            }
            else if(rand < 0.3f)
            {
                com1.Add(Command.Forward);
                com1.Add(Command.Attack);
            }
            else if(rand < 0.45f)
            {
                com1.Add(Command.BackWard);
                com1.Add(Command.Attack);
            }
            else if(rand < 0.85f)
            {
                com1.Add(Command.Forward);
                com1.Add(Command.Attack);
                com1.Add(Command.Attack);
            }
            else
            {
                com1.Add(Command.Kick);
            }
            ShowAnimation(com1);
            // With the default timePlayAnim of 4, the next demo combo plays after 3.5 to 5
            // seconds.
            timeCount = Random.Range(timePlayAnim - 0.5f, timePlayAnim + 1);
        }
        else
        {
            timeCount -=  Time.deltaTime;
        }
    }
}
