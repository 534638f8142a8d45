/*
 * Drives an enemy through the same PlayerController the player uses. Every timeWaitCombo seconds
 * it makes a decision. It picks a combo table by distance to the player and, at close range, by
 * the last exchange flags on its SkillState. Some branches instead queue a one-shot block, back
 * step or idle, and the result is sent as a Combo to OnPlayAnim. Nothing happens while a skill is
 * in use or during a fall. ChangeType swaps the tables and distance thresholds together for each
 * weapon type, and Flip keeps the enemy facing the player at its scaler size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class ShortATAI : MonoBehaviour
{
    public DistanceData distanceData;
    public EnemyAIData aiData;
    /// <summary>
    /// Seconds between decisions. The count refills each time a decision is made.
    /// </summary>
    public float timeWaitCombo;
    public float timeWaitComboCount;
    private bool isCanPlayAnim;
    private bool isNextBlock;
    private bool isNextBW;
    private bool isIdle;
    /// <summary>
    /// Size applied with the facing sign in Flip. It replaces BossModeController's 1.2 scale on the
    /// first Update.
    /// </summary>
    public float scaler;
    private SkillState skillState;
    private PlayerController controller;
    private Transform player;
    /// <summary>
    /// The table chosen by GetCombo. It is kept between decisions, and the branches that only raise
    /// a one-shot flag leave it unchanged.
    /// </summary>
    private AiData curAIData;
    public EnemyAIData nearAi;
    public EnemyAIData normalAi;
    public EnemyAIData farAi;
    public DistanceData nearDt;
    public DistanceData normalDt;
    public DistanceData farDt;
    private WeaponType type;

    private void Start()
    {
        // Found by tag once, at Start.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        timeWaitComboCount = timeWaitCombo;
        skillState = GetComponent<SkillState>();
        controller = GetComponent<PlayerController>();
        
    }

    private void Update()
    {
        // While a skill is in use or the enemy is down, the countdown is paused too, not just the
        // decision.
        if (!skillState.isUsingSkill && !skillState.isFallOver)
        {
            Flip();
            CountDown();
            if (isCanPlayAnim)
            {
                GetCombo();
                PlayAnim();
            }
        }
    }

    private void CountDown()
    {
        // The flag is true only on the frame the count runs out. With timeWaitCombo 1, a decision
        // comes about once a second.
        if (timeWaitComboCount <= 0)
        {
            isCanPlayAnim = true;
            timeWaitComboCount = timeWaitCombo;
        }
        else
        {
            timeWaitComboCount -= Time.deltaTime;
            isCanPlayAnim = false;
        }
    }

    private void GetCombo()
    {
        float distance = Vector2.Distance(player.position,transform.position);
        
        // Thresholds are tested from range1 down, so they only act as bands if each is smaller
        // than the one before. With range1 8 and range2 6, a distance of 7 selects comboRange2.
        if (distance > distanceData.distance.range1)
        {
            curAIData = aiData.comboRange1;
        }
        else if(distance > distanceData.distance.range2)
        {
            curAIData = aiData.comboRange2;
        }
        else if(distance > distanceData.distance.range3)
        {
            curAIData = aiData.comboRange3;
        }
        else if(distance > distanceData.distance.range4)
        {
            curAIData = aiData.comboRange4;
        }
        else if(distance > distanceData.distance.range5)
        {
            // isLastGetHit is cleared here, so the get-hit reaction fires once. The hit, miss and
            // block flags are only read here and stay set.
            if (skillState.isLastGetHit)
            {
                skillState.isLastGetHit = false;
                curAIData = aiData.comboInATGetHit;
            }
            else if (skillState.isLastATHit)
            {
                curAIData = aiData.comboInATHit;
            }
            else if (skillState.isLastATMiss)
            {
                curAIData = aiData.comboInATMiss;
            }
            else if (skillState.isLastATBlock)
            {
                curAIData = aiData.comboInATBlock;
            }
            else
            {
                if (controller.animDelegate.skillState.isFallOver)
                {
                    // 70% back step, 30% idle. PlayAnim acts on the flag before consulting
                    // curAIData.
                    float rate = Random.value;
                    if (rate < 0.7f)
                    {
                        isNextBW = true;
                        isNextBlock = false;
                        isIdle = false;
                    }
                    else
                    {
                        isNextBW = false;
                        isIdle = true;
                        isNextBlock = false;
                    }
                }
                else if (controller.animDelegate.isAttack)
                {
                    // A draw below 0.3 blocks and 0.3 to 0.35 steps back. That gives 30% block, 5%
                    // back step and 65% the normal table.
                    float rate = Random.value;
                    if (rate < 0.3f)
                    {
                       isNextBlock = true;
                       isNextBW = false;
                       isIdle = false;
                       return;
                    }
                    if (rate < 0.35f)
                    {
                       isNextBW = true;
                       isNextBlock = false;
                       isIdle = false;
                       return;
                    }
                    curAIData = aiData.comboInATNormal;
                    return;
                }
                curAIData = aiData.comboInATNormal;
            }
        }
        else
        {
            if (controller.animDelegate.skillState.isFallOver)
            {
                float rate = Random.value;
                if (rate < 0.7f)
                {
                    isNextBW = true;
                    isNextBlock = false;
                    isIdle = false;
                }
                else
                {
                    isNextBW = false;
                    isIdle = true;
                    isNextBlock = false;
                }
            }
            else if (controller.animDelegate.isAttack)
            {
                // In the nearest band, below 0.3 blocks and 0.3 to 0.5 steps back. That gives 30%
                // block, 20% back step and 50% NearCombo.
                float rate = Random.value;
                if (rate < 0.3f)
                {
                    isNextBlock = true;
                    isNextBW = false;
                    isIdle = false;
                    return;
                }
                if (rate < 0.5f)
                {
                    isNextBW = true;
                    isNextBlock = false;
                    isIdle = false;
                    return;
                }
                curAIData = aiData.NearCombo;
                return;
            }
            curAIData = aiData.NearCombo;
        }
       
    }

    private void PlayAnim()
    {
        // One-shot flags are checked in this order: block, back step, idle. Each is cleared when
        // used, so one decision sends at most one of them.
        if (isNextBlock)
        {
            Combo tmp = new Combo();
            tmp.coms = new List<Command>();
            tmp.coms.Add(Command.Block);
            isNextBlock = false;
            controller.OnPlayAnim(tmp);
            return;
        }
        if (isNextBW)
        {
            Combo tmp = new Combo();
            tmp.coms = new List<Command>();
            tmp.coms.Add(Command.BackWard);
            isNextBW = false;
            controller.OnPlayAnim(tmp);
            return;
        }
        if (isIdle)
        {
            Combo tmp = new Combo();
            tmp.coms = new List<Command>();
            tmp.coms.Add(Command.Idle);
            isIdle = false;
            controller.OnPlayAnim(tmp);
            return;
        }
        
        // Weighted pick: rates are summed in order until the sum reaches the draw. With rates 0.5,
        // 0.3, 0.2 and a draw of 0.65, the sums are 0.5 then 0.8, so the second combo is chosen.
        float rate = Random.value;
        float sum = 0;
        Combo combo = new Combo();
        for (int i = 0; i < curAIData.data.Count; i++)
        {
            sum += curAIData.data[i].rate;
            if (rate <= sum)
            {
                combo.coms = curAIData.data[i].coms;
                break;

            }
        }
        
        controller.OnPlayAnim(combo);
        
    }

    private void Flip()
    {
        // Same facing rule as the player, multiplied by scaler. A scaler of 1.2 gives an x scale
        // of 1.2 or -1.2.
        float hi = transform.position.x - player.position.x;
        if (hi <= 0)
        {
            transform.localScale = new Vector3(1, 1, 1)*scaler;
        }
        else
        {
            transform.localScale = new Vector3(-1, 1, 1)*scaler;
        }
    }

    /// <summary>
    /// Swaps the AI tables and distance thresholds as a pair. A value outside Near, Far and Normal
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public void ChangeType(WeaponType type)
    {
        this.type = type;
        switch (type)
        {
            case WeaponType.Near:
                aiData = nearAi;
                distanceData = nearDt;
                break;
            case WeaponType.Far:
                aiData = farAi;
                distanceData = farDt;
                break;
            case WeaponType.Normal:
                aiData = normalAi;
                distanceData = normalDt;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(type), type, null);
        }
    }
}
