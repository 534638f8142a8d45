/*
 * Serializable list of boss-level records: index, lock state, full-health flag and a stored health
 * percent.
 */
using System.Collections.Generic;

[System.Serializable]
public class PlayerBossLevelData
{
    public List<BossLevelInfor> data;
}

[System.Serializable]
public class BossLevelInfor
{
    public int index;
    public LevelType lvType;
    public bool isMaxHealth;
    public float percent;
}
