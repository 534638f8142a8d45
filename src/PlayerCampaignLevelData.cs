/*
 * Serializable list of campaign-level records, each holding the level's index, its lock state and
 * its stars.
 */
using System.Collections.Generic;

[System.Serializable]
public class PlayerCampaignLevelData
{
    public List<PlayerCampaignLevelInfor> data;
}

[System.Serializable]
public class PlayerCampaignLevelInfor
{
    public int index;
    public LevelType lvType;
    public int star;
}
