/// <summary>
/// Anything that can take damage, reacting through one parameterless call.
/// </summary>
public interface IHealth
{
    void TakenDamage();
}
