using System.Collections.Generic;

/// <summary>
/// How each attack animation of a weapon hits: found by animation name when the animation starts.
/// </summary>
[System.Serializable]
public class DamageData
{
    public List<AttackData> attacks;
}

[System.Serializable]
public class AttackData
{
    public string animName;
    public AttackType atType;
    public float rateDamage;
    public bool isSlash1;
    public float rotate;
    public float xScaler;
    public int fallAtCount;
}
