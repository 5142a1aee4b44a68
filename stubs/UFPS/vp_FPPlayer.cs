// Stand-in for UFPS's first-person player components: the mobile input and the damage handler on the Player object.
using UnityEngine;

public class vp_FPInputMobile : MonoBehaviour
{
    public vp_PlayerEventHandler FPPlayer
    {
        get { return GetComponent<vp_PlayerEventHandler>(); }
    }
}

public class vp_FPPlayerDamageHandler : MonoBehaviour
{
    /// <summary>
    /// Takes the damage from the player's health; at zero or below the player is dead, and the
    /// dead take no more damage.
    /// </summary>
    public void Damage(float damage)
    {
        vp_PlayerEventHandler player = GetComponent<vp_PlayerEventHandler>();
        if (player.Dead.Active)
        {
            return;
        }
        player.Health.Set(player.Health.Get() - damage);
        if (player.Health.Get() <= 0f)
        {
            player.Dead.TryStart();
        }
    }
}
