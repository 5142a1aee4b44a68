// Stand-in for UFPS's first-person player components: the mobile input and the damage handler on the Player object.
using UnityEngine;

public class vp_FPInputMobile : MonoBehaviour
{
    public float walkSpeed = 4f;
    /// <summary>Degrees a second at a full look axis.</summary>
    public float turnSpeed = 90f;

    public vp_PlayerEventHandler FPPlayer
    {
        get { return GetComponent<vp_PlayerEventHandler>(); }
    }

    /// <summary>
    /// Each frame the player walks along its facing on the ground by the move axes and turns by the
    /// look axes, as the mobile controls plugged into vp_InputMobile answer them.
    /// </summary>
    void Update()
    {
        if (vp_InputMobile.MoveAxisCallback != null)
        {
            Vector3 move = new Vector3(vp_InputMobile.MoveAxisCallback("Horizontal"), 0f, vp_InputMobile.MoveAxisCallback("Vertical"));
            transform.position += Quaternion.Euler(0f, transform.eulerAngles.y, 0f) * move * walkSpeed * Time.deltaTime;
        }
        if (vp_InputMobile.LookAxisCallback != null)
        {
            Vector3 look = new Vector3(-vp_InputMobile.LookAxisCallback("Mouse Y"), vp_InputMobile.LookAxisCallback("Mouse X"), 0f);
            transform.eulerAngles += look * turnSpeed * Time.deltaTime;
        }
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
