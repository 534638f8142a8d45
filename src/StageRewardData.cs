/*
 * Asset holding a list of reward entries, each a coin and a gem amount.
 */
using System.Collections.Generic;
using UnityEngine;



[CreateAssetMenu(fileName = "Stage Reward Data",menuName = "Data/Stage Reward")]
public class StageRewardData : ScriptableObject
{
    public List<StageRewardInfor> data;
}

[System.Serializable]
public class StageRewardInfor
{
    public int coin;
    public int gem;
}
