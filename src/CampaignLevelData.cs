using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The list of level numbers a mode can load.
/// </summary>
[CreateAssetMenu(fileName = "Level List", menuName = "Data/Level/List")]
public class CampaignLevelData : ScriptableObject
{
    public List<int> data;
}
