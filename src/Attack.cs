/*
 * Resolves melee hits for a fighter: a trigger collider on the attacking limb or weapon, armed by
 * isCanAttack, reports contacts with another Entity's colliders. OnTriggerEnter2D filters out
 * targets on the same side and targets that cannot currently be hurt. OnCollider2D then rolls a
 * critical, applies blocked or per-body-part damage, spawns hit effects and calls SetState to
 * drive the target's reaction animation. Critical hits and disabling the component both act on the
 * global Time.timeScale through the SlowMotion coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DemoObserver;
using UnityEngine;

public class Attack : MonoBehaviour
{
    /// <summary>
    /// Found on a parent at Start; its stats and animation state supply the values of the outgoing
    /// hit.
    /// </summary>
    Entity character;
    /// <summary>
    /// Contacts are ignored while this is false.
    /// </summary>
    public bool isCanAttack = false;
    /// <summary>
    /// Where slash effects are placed on a landed hit.
    /// </summary>
    public Transform hitPoint;
    private void Start()
    {
        character = GetComponentInParent<Entity>();
    }
    private void OnTriggerEnter2D( Collider2D collision )
    {
        if ( isCanAttack )
        {
            var e = collision.GetComponentInParent<Entity>();
            if ( e != null )
            {
                // The same characterType means the same side, so the contact is skipped without
                // ending the attack.
                if ( e.characterType == character.characterType )
                {
                    return;
                }
                // A knocked-down target (isFreeDamage, set by SetState) cannot be hurt, so the
                // swing is cancelled instead.
                if ( e.anim.skillState.isFreeDamage == true )
                {
                    SetNoAttack();
                    return;
                }
                OnCollider2D( collision, e );
            }
        }
    }

    void OnCollider2D( Collider2D collision, Entity e )
    {
        // Striking the opponent's weapon collider is a clash: the attack ends with no damage and
        // no reaction.
        if ( collision.CompareTag( "Weapon" ) )
        {
            SetNoAttack();
            return;
        }
        SetNoAttack();
        character.anim.skillState.isLastATHit = true;
        character.anim.skillState.isLastATMiss = false;
        // Both still unhurt in the match's first round: the player's blow is the first of the match.
        bool isFirstRound = GameController.ins.mode != GameMode.Campaign || CampaignController.ins.playerWinCount + CampaignController.ins.enemyWinCount == 0;
        // Outside campaign isFirstRound is always true, so only the full-health check matters
        // there.
        if ( character.characterType == CharacterType.Player && isFirstRound && character.curHealth >= character.maxHealth && e.curHealth >= e.maxHealth )
        {
            GameController.ins.isFirstStrike = true;
        }
        // Random.value lies in [0,1], so critRate works as a probability: 0.25 gives roughly one
        // crit in four. multiplier becomes 1 + critDamage, e.g. critDamage 0.5 gives 1.5.
        float randomCrit = UnityEngine.Random.value;
        float multiplier = 1;
        if ( randomCrit <= character.critRate )
        {
            this.PostEvent( EventID.OnShowCritical, character.characterType );
            multiplier += character.critDamage;
            if ( e.anim.skillState.isBlock == false )
            {
                // Half of the crits on an unguarded target also start a brief slow-motion.
                float ran = UnityEngine.Random.value;

                if ( ran < .5f )
                {
                    StartCoroutine( SlowMotion( 3 ) );
                }
            }
        }
        // A blocked hit deals a fifth of base damage times the body factor, with no crit or part
        // modifiers; e.g. damage 50 gives 10 × Damage_Body × rateDamage. It returns before the
        // combo count and SetState, so a guard neither feeds combos nor plays a hit reaction.
        if ( e.anim.skillState.isBlock )
        {
            e.TakenDamageBody( ( character.damage / 5 ) * character.damageCharater.Damage_Body * character.anim.rateDamage );
            character.anim.skillState.isLastATBlock = true;
            var go = EffectPooler.ins.GetObject( EffectType.Hit );
            go.transform.position = collision.transform.position;

            return;
        }
        // Combo progress counts only unblocked hits; SetState reads comboCount to decide on a
        // knock-down.
        character.anim.skillState.SetUpComboCount();
        GameObject efx = null;
        if ( character.anim.isSlash1 )
        {
            efx = EffectPooler.ins.GetObject( EffectType.Slash1 );
        }
        else
        {
            efx = EffectPooler.ins.GetObject( EffectType.Slash2 );
        }
        efx.transform.position = hitPoint.position;
        var main = efx.GetComponent<ParticleSystem>().main;
        // rotate is in degrees, while ParticleSystem startRotation expects radians.
        main.startRotation = character.anim.rotate * Mathf.Deg2Rad;
        // The sign of the character's x scale mirrors the effect to match its facing.
        efx.transform.localScale = new Vector3( ( character.transform.localScale.x ) * character.anim.xScaler, 1, 1);

        // Damage is the product of base damage, crit multiplier, part factor, rateDamage, (1 +
        // attacker's part bonus), (1 − target's part reduction) and both weapon bonuses. Example:
        // 100 × 1.5 × 1 × 1 × 1.2 × 0.9 × 1 × 1 = 162.
        if ( collision.CompareTag( "Head" ) )
        {
            if ( e.anim.skillState.isBlock == false )
            {
                e.TakenDamageHead( character.damage * multiplier * character.damageCharater.Damage_Head * character.anim.rateDamage * ( 1 + character.headDamagePlus ) * ( 1 - e.headDamageAbate ) * ( 1 + character.oneWeaponPlus ) * ( 1 + character.twoWeaponPlus ) );
            }
        }
        else if ( collision.CompareTag( "Body" ) )
        {
            if ( e.anim.skillState.isBlock == false )
            {
                e.TakenDamageBody( character.damage * multiplier * character.damageCharater.Damage_Body * character.anim.rateDamage * ( 1 + character.bodyDamagePlus ) * ( 1 - e.bodyDamageAbate ) * ( 1 + character.oneWeaponPlus ) * ( 1 + character.twoWeaponPlus ) );
            }
        }
        else if ( collision.CompareTag( "Hand" ) )
        {
            if ( e.anim.skillState.isBlock == false )
            {
                e.TakenDamageHand( character.damage * multiplier * character.damageCharater.Damage_Hand * character.anim.rateDamage * ( 1 + character.handDamagePlus ) * ( 1 - e.handDamageAbate ) * ( 1 + character.oneWeaponPlus ) * ( 1 + character.twoWeaponPlus ) );
            }
        }
        else if ( collision.CompareTag( "Leg" ) )
        {
            if ( e.anim.skillState.isBlock == false )
            {
                e.TakenDamageLeg( character.damage * multiplier * character.damageCharater.Damage_Leg * character.anim.rateDamage * ( 1 + character.legDamagePlus ) * ( 1 - e.legDamageAbate ) * ( 1 + character.oneWeaponPlus ) * ( 1 + character.twoWeaponPlus ) );
            }
        }
        // A collider with none of the four tags deals no damage but still triggers SetState.
        SetState( e );
    }
    /// <summary>
    /// Ends the current swing according to its type; None and unlisted types leave the animation
    /// untouched.
    /// </summary>
    void SetNoAttack()
    {
        switch ( character.anim.atType )
        {
            case AttackType.None:
                break;
            case AttackType.Kick:
                character.anim.SetNoKick();
                break;
            case AttackType.HandAttack:
                character.anim.SetNoAttack();
                break;
            default:
                break;
        }
    }

    void SetState( Entity e )
    {
        // Each landed hit wears down the target's fallCount by the attacker's fallAtCount.
        e.anim.skillState.fallCount -= character.anim.fallAtCount;
        e.anim.skillState.isLastGetHit = true;
        // A target hit in the air is knocked down: its jump and guard are cleared, and
        // isFreeDamage makes OnTriggerEnter2D cancel further hits on it.
        if ( e.anim.skillState.isJump || e.anim.skillState.isJumpKick )
        {
            SetNoAttack();
            e.anim.skillState.isJump = false;
            e.anim.skillState.isJumpKick = false;
            e.anim.skillState.isBlock = false;
            e.anim.skillState.isUsingSkill = true;
            e.anim.skillState.isFallOver = true;
            e.anim.skillState.isFreeDamage = true;
            Debug.Log( "Fall Over" );
            e.anim.animator.SetTrigger( "IsJumpHit" );
            return;
        }
        // From the third combo hit on, a grounded target is knocked down the same way.
        if ( character.anim.skillState.comboCount >= 3 )
        {
            e.anim.skillState.isBlock = false;
            e.anim.skillState.isUsingSkill = true;
            e.anim.skillState.isFallOver = true;
            e.anim.skillState.isFreeDamage = true;
            e.anim.skillState.isJump = false;
            e.anim.skillState.isJumpKick = false;
            SetNoAttack();
            e.anim.animator.SetTrigger( "IsJumpHit" );
            return;
        }
        else
        {
            // Otherwise only a light hit reaction plays and any guard is dropped.
            e.anim.skillState.isBlock = false;
            SetNoAttack();
            e.anim.animator.SetTrigger( "IsGetHit" );
        }
    }

    /// <summary>
    /// Eases timeScale from 1 down to 0.2 and back to 1. Time.deltaTime is scaled, so each frame
    /// advances less as time slows. With speed 3 the dip takes 1/9 of a scaled second and the
    /// recovery takes 1/3.
    /// </summary>
    IEnumerator SlowMotion( float speed )
    {
        var i = 0.0f;
        while ( i < 1.0f )
        {
            i += Time.deltaTime * ( speed ) * 3f;
            var cur = Time.timeScale;
            // A pause (timeScale 0) is left as it is.
            if ( cur > 0 ) Time.timeScale = Mathf.SmoothStep( 1f, 0.2f, Mathf.Clamp( i, 0f, 1f ) );
            yield return null;
        }
        var j = 0.0f;
        while ( j < 1.0f )
        {
            j += Time.deltaTime * ( speed );
            var cur = Time.timeScale;
            // Clamping j makes the last step land exactly on 1, restoring normal speed.
            if ( cur > 0 ) Time.timeScale = Mathf.SmoothStep( 0.2f, 1f, Mathf.Clamp( j, 0f, 1f ) );
            yield return null;
        }
    }
    /// <summary>
    /// Cancels an unfinished slow-motion and forces normal time, so disabling mid-effect cannot
    /// leave the game slowed. It also ends any pending swing.
    /// </summary>
    private void OnDisable()
    {
        StopAllCoroutines();
        Time.timeScale = 1;
        SetNoAttack();
    }
}
