/*
 * Holds a fighter's combat stats and health and applies incoming damage. Attack reads the stat
 * fields to build a hit and calls one of the TakenDamage methods. Each of these subtracts from
 * curHealth, publishes the shared healthInfor through OnUpdateHealth and calls Dead once health
 * reaches zero. Dead plays the death sound and animation and starts the same slow-motion curve
 * that Attack uses.
 */
using System.Collections;
using System.Collections.Generic;
using DemoObserver;
using UnityEngine;
public class Entity : MonoBehaviour, IHealth
{
    public float damage;
    public float critRate = 0f;
    public float critDamage = 0f;
    public float curHealth;
    public float maxHealth;

    /// <summary>
    /// Fractional bonuses applied as (1 + value) in Attack: 0.2 raises damage to that part by 20%.
    /// </summary>
    public float headDamagePlus;
    public float bodyDamagePlus;
    public float handDamagePlus;
    public float legDamagePlus;

    /// <summary>
    /// Fractional reductions applied as (1 − value): 0.1 cuts incoming damage to that part by 10%.
    /// </summary>
    public float headDamageAbate;
    public float bodyDamageAbate;
    public float handDamageAbate;
    public float legDamageAbate;

    public float oneWeaponPlus;
    public float twoWeaponPlus;
    public float addCoinInWin;


    public CharacterType characterType;

    public DamageCharacterDamage damageCharater;
    public AnimationDelegate anim;
    /// <summary>
    /// One instance is reused for every health event; its type tells listeners whose health
    /// changed.
    /// </summary>
    protected HealthInfor healthInfor;
    public virtual void Awake()
    {
        // maxHealth is copied only here, so later changes to maxHealth do not reach the events.
        healthInfor = new HealthInfor()
        {
            maxHealth = maxHealth,
            curHealth = curHealth,
            type = characterType
        };
    }

    public void TakenDamage()
    {
    }

    public void TakenDamageBody( float damage )
    {
        // curHealth is not clamped and can go below zero.
        curHealth -= damage;

        healthInfor.curHealth = curHealth;
        this.PostEvent( EventID.OnUpdateHealth, healthInfor );

        if ( curHealth <= 0 )
        {
            Dead();
        }
    }
    public void TakenDamageHand( float damage )
    {
        curHealth -= damage;
        healthInfor.curHealth = curHealth;
        this.PostEvent( EventID.OnUpdateHealth, healthInfor );
        if ( curHealth <= 0 )
        {
            Dead();
        }
    }

    public void TakenDamageHead( float damage )
    {
        curHealth -= damage;
        healthInfor.curHealth = curHealth;
        this.PostEvent( EventID.OnUpdateHealth, healthInfor );
        if ( curHealth <= 0 )
        {
            Dead();
        }
    }

    public void TakenDamageLeg( float damage )
    {
        curHealth -= damage;
        healthInfor.curHealth = curHealth;
        this.PostEvent( EventID.OnUpdateHealth, healthInfor );
        if ( curHealth <= 0 )
        {
            Dead();
        }
    }

    public virtual void Dead()
    {
        AudioManager.instance.PlayAudio( AudioType.Died );
        anim.animator.SetTrigger( "IsFallOverDie" );
        StartCoroutine( SlowMotion( 3 ) );
    }

    /// <summary>
    /// Same curve as Attack.SlowMotion: timeScale eases from 1 to 0.2 and back to 1.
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
            if ( cur > 0 ) Time.timeScale = Mathf.SmoothStep( 0.2f, 1f, Mathf.Clamp( j, 0f, 1f ) );
            yield return null;
        }
    }
}
