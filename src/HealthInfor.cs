/// <summary>
/// A fighter's maximum and current health, with its character type.
/// </summary>
public class HealthInfor
{
    public float maxHealth;
    public float curHealth;
    public CharacterType type;
}
