using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Follows the fighter's Spine animation: when an animation starts it sets the skill flags, at its
/// "call" event it takes that attack's damage data and arms the hit points (the blow lands there),
/// and when it completes the fighter is free to act again.
/// </summary>
public class AnimationDelegate : MonoBehaviour
{
    public SkillState skillState;
    public Animator animator;
    public SkeletonAnimation skeleAnim;
    public DamageData damageData;
    public string prefix;
    public string audioType;
    public float rateDamage;
    public AttackType atType;
    public bool isSlash1;
    public float rotate;
    public float xScaler;
    public int fallAtCount;
    /// <summary>
    /// True while the animation last started is an attack.
    /// </summary>
    public bool isAttack;
    public Attack rightHand;
    public Attack leftHand;
    public Attack leg;
    private Entity entity;
    private Spine.AnimationState hookedState;

    private void Awake()
    {
        entity = GetComponent<Entity>();
    }

    /// <summary>
    /// Hooks the events of the skeleton's current AnimationState; Initialize makes a new one, so
    /// this is called again after every change of skeleton.
    /// </summary>
    public void ChangeEvent()
    {
        if (hookedState == skeleAnim.AnimationState)
        {
            return;
        }
        if (hookedState != null)
        {
            hookedState.Start -= OnStart;
            hookedState.Event -= OnEvent;
            hookedState.Complete -= OnComplete;
        }
        hookedState = skeleAnim.AnimationState;
        hookedState.Start += OnStart;
        hookedState.Event += OnEvent;
        hookedState.Complete += OnComplete;
    }

    public void SetUpHitPoint(Vector2 right, Vector2 left)
    {
        rightHand.transform.localPosition = right;
        leftHand.transform.localPosition = left;
    }

    public void ChangeAudioType(string prefix)
    {
        audioType = prefix;
    }

    public void SetNoAttack()
    {
        Arm(rightHand, false);
        Arm(leftHand, false);
    }

    public void SetNoKick()
    {
        Arm(leg, false);
    }

    private void Arm(Attack hitPoint, bool isArmed)
    {
        hitPoint.isCanAttack = isArmed;
        hitPoint.GetComponent<Collider2D>().enabled = isArmed;
    }

    private AttackData FindAttack(string animName)
    {
        return damageData == null ? null : damageData.attacks.Find(s => s.animName == animName);
    }

    private void OnStart(TrackEntry trackEntry)
    {
        string animName = trackEntry.animation.name;
        // A killing blow sets its hit reaction after Dead's fall: a dead fighter keeps falling.
        if (entity != null && entity.curHealth <= 0 && (animName == "IsGetHit" || animName == "IsJumpHit"))
        {
            animator.SetTrigger("IsFallOverDie");
            return;
        }
        isAttack = FindAttack(animName) != null;
        if (isAttack)
        {
            skillState.isLastATHit = false;
            skillState.isLastATBlock = false;
        }
        switch (animName)
        {
            case "IsBlock":
                skillState.isBlock = true;
                break;
            case "IsGetHit":
                skillState.isUsingSkill = true;
                skillState.comboCount = 0;
                break;
            case "IsJumpHit":
                skillState.comboCount = 0;
                break;
            case "IsFallOverDie":
                skillState.isUsingSkill = true;
                skillState.isFallOver = true;
                skillState.isFreeDamage = true;
                break;
        }
        if (skillState.jumpType != JumpType.None)
        {
            skillState.isGrounded = false;
            skillState.isJump = skillState.jumpType == JumpType.Jump;
            skillState.isJumpKick = skillState.jumpType == JumpType.JumpKick;
        }
    }

    private void OnEvent(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.data.name != "call")
        {
            return;
        }
        // The blow takes its own animation's data here: a chained attack starts before it lands.
        AttackData data = FindAttack(trackEntry.animation.name);
        atType = AttackType.None;
        if (data != null)
        {
            atType = data.atType;
            rateDamage = data.rateDamage;
            isSlash1 = data.isSlash1;
            rotate = data.rotate;
            xScaler = data.xScaler;
            fallAtCount = data.fallAtCount;
        }
        if (atType == AttackType.HandAttack)
        {
            Arm(rightHand, true);
            Arm(leftHand, true);
        }
        else if (atType == AttackType.Kick)
        {
            Arm(leg, true);
        }
        // A forward attack with a follow-up queued goes straight on into the double attack.
        if (trackEntry.animation.name == "Is_forward1" && skillState.isNext)
        {
            skillState.isNext = false;
            animator.SetTrigger("DoubleForwardAttack");
        }
    }

    private void OnComplete(TrackEntry trackEntry)
    {
        SetNoAttack();
        SetNoKick();
        if (isAttack && !skillState.isLastATHit && !skillState.isLastATBlock)
        {
            skillState.isLastATMiss = true;
            skillState.comboCount = 0;
        }
        // A dead fighter stays down until the next round sets it up again.
        if (entity != null && entity.curHealth <= 0)
        {
            return;
        }
        if (trackEntry.animation.name == "Is_move_forward1" && skillState.isNext)
        {
            skillState.isNext = false;
            animator.SetTrigger("DoubleMoveForward");
            return;
        }
        skillState.isBlock = false;
        skillState.isJump = false;
        skillState.isJumpKick = false;
        skillState.isGrounded = true;
        skillState.jumpType = JumpType.None;
        skillState.isFallOver = false;
        skillState.isFreeDamage = false;
        skillState.isUsingSkill = false;
        animator.SetTrigger("IsIdle");
    }
}
