using UnityEngine;

/// <summary>
/// What a fighter is doing right now; the input, the AI, the hits and the animation events all
/// read and write these flags.
/// </summary>
public class SkillState : MonoBehaviour
{
    public bool isUsingSkill;
    public bool isFallOver;
    public bool isFreeDamage;
    public bool isBlock;
    public bool isJump;
    public bool isJumpKick;
    public bool isGrounded = true;
    public bool isNext;
    public JumpType jumpType;
    public bool isLastATHit;
    public bool isLastATMiss;
    public bool isLastATBlock;
    public bool isLastGetHit;
    public int fallCount;
    /// <summary>
    /// Hits landed in a row; reset when the fighter misses or is hit.
    /// </summary>
    public int comboCount;
    public int maxCombo;

    /// <summary>
    /// Back to a standing fighter at the start of a fight.
    /// </summary>
    public void SetDefaults()
    {
        isUsingSkill = false;
        isFallOver = false;
        isFreeDamage = false;
        isBlock = false;
        isJump = false;
        isJumpKick = false;
        isGrounded = true;
        isNext = false;
        jumpType = JumpType.None;
        isLastATHit = false;
        isLastATMiss = false;
        isLastATBlock = false;
        isLastGetHit = false;
        fallCount = 0;
        comboCount = 0;
        maxCombo = 0;
    }

    /// <summary>
    /// Counts a landed hit and keeps the longest run.
    /// </summary>
    public void SetUpComboCount()
    {
        comboCount++;
        if (comboCount > maxCombo)
        {
            maxCombo = comboCount;
        }
    }
}
