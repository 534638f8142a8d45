using System.Collections.Generic;

/// <summary>
/// Fighter stats; options holds the 16 option slots that Player.SetUpData reads by number.
/// </summary>
[System.Serializable]
public class PlayerData
{
    public float health;
    public float damage;
    public float critRate;
    public float critDamage;
    public List<float> options = new List<float>(new float[16]);
}
