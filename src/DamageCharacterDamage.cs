/// <summary>
/// Damage multiplier for each body part a hit can land on.
/// </summary>
[System.Serializable]
public class DamageCharacterDamage
{
    public float Damage_Head;
    public float Damage_Body;
    public float Damage_Hand;
    public float Damage_Leg;
}
