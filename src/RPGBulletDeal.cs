/*
 * Hides the rocket model once the player's current weapon ammo count and clip count both read 0.
 * When no player is assigned, it finds one in the scene.
 */
using UnityEngine;

public class RPGBulletDeal : MonoBehaviour
{

    public vp_PlayerEventHandler player;
    public Transform bullet;
    void Start()
    {
        if (!player)
        {
            player = FindObjectOfType<vp_PlayerEventHandler>();
        }
    }

    private void OnEnable()
    {
        if (!player)
        {
            player = FindObjectOfType<vp_PlayerEventHandler>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        //当子弹打出去之后  对象就被禁用了
        if (player.CurrentWeaponAmmoCount.Get() == 0 && player.CurrentWeaponClipCount.Get() == 0 && bullet.gameObject.activeSelf)
        {
            bullet.gameObject.SetActive(false);
        }
    }
}
