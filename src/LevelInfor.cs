using System.Collections.Generic;

/// <summary>
/// One level file of Resources/CampaignLevel, SurvivalLevel or BossLevel.
/// </summary>
[System.Serializable]
public class LevelInfor
{
    public int coinPrize;
    public float health;
    public float damage;
    public float critRate;
    public float critDamage;
    public string environment;
    public int enviLevel;
    public List<int> options;
    public int optionLevel;
    public int skeletonIndex;
    public string skinName;
}
