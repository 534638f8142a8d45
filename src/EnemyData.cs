using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stats built from a level file; options holds the 16 option slots.
/// </summary>
public class EnemyData : ScriptableObject
{
    public float health;
    public float damage;
    public float critRate;
    public float critDamage;
    public List<float> options = new List<float>(new float[16]);
}
