using UnityEngine;

/// <summary>
/// Carried by the hazard objects EnvironmentController spawns: the player's body touching one
/// loses the hazard's damage as a share of max health.
/// </summary>
public class EnvironmentDamage : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        var player = collision.GetComponentInParent<Player>();
        if (player != null && collision.CompareTag("Body"))
        {
            player.TakenDamageFromEnvironment(EnvironmentController.ins.damage);
        }
    }
}
