using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

[CreateAssetMenu(fileName = "Game Config", menuName = "Data/Game Config")]
public class GameConfig : ScriptableObject
{
    public OptionData optionData;
    /// <summary>
    /// One entry for each of the 20 enemy looks; level indices wrap onto it every 20.
    /// </summary>
    public List<EnemySkin> enemySkins;
    public PlayerData basePlayerData;
}

[System.Serializable]
public class OptionData
{
    public List<OptionLevel> optionLevelsType1;
    public List<OptionLevel> optionLevelsType2;
    public List<OptionInfor> optionInfors;
}

[System.Serializable]
public class EnemySkin
{
    public SkeletonDataAsset skeleton;
    public Sprite icon;
}
