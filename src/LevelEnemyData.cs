/*
 * Asset holding an integer list listEnemy. It also declares two serializable classes: OptionLevel,
 * a level index with a min and max, and OptionInfor, a name, index and flag.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "Enemy Level",menuName = "Data/Level/Enemy")]
public class LevelEnemyData : ScriptableObject
{
    public List<int> listEnemy;
}

[System.Serializable]
public class OptionLevel
{
    public int levelIndex;
    public float min;
    public float max;
}

[System.Serializable]
public class OptionInfor
{
    public string optionName;
    public int optionIndex;
    public bool isType1;
}
