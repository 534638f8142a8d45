using UnityEngine;

[CreateAssetMenu(fileName = "Distance", menuName = "Data/AI/Distance")]
public class DistanceData : ScriptableObject
{
    public DistanceRange distance;
}

/// <summary>
/// Distance bands from far to near: range1 > range2 > range3 > range4 > range5.
/// </summary>
[System.Serializable]
public class DistanceRange
{
    public float range1;
    public float range2;
    public float range3;
    public float range4;
    public float range5;
}
