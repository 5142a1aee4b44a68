/*
 * Forwards a weapon index to the player event handler found at Start, which tries to switch to
 * that weapon.
 */
using UnityEngine;

public class WeaponSwitcher : MonoBehaviour {
    vp_PlayerEventHandler m_Player;

	void Start () {
        m_Player = GameObject.FindObjectOfType<vp_PlayerEventHandler>();
	}

    public void OnWeaponSwitch(int index)
    {
        m_Player.SetWeapon.TryStart(index);
    }

	void Update () {
	    
	}
}
