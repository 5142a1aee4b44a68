// Stand-in for Paragon AI's Health, which here stands in for the whole enemy: it takes the hits and dies.
using System.Collections.Generic;
using ParagonAI.BaseScript;
using UnityEngine;

namespace ParagonAI.BaseScript
{
    public enum IdleBehaviour
    {
        Stand,
        Wander
    }
}

/// <summary>
/// In the global namespace: NameTips names Health without a using of ParagonAI.BaseScript.
/// </summary>
public class Health : MonoBehaviour
{
    float health = 100f;
    float maxHealth = 100f;
    bool dead;
    IdleBehaviour idleBehaviour = IdleBehaviour.Stand;

    /// <summary>
    /// Sets both the health and the maximum it is measured against.
    /// </summary>
    public void SetHP(float hp)
    {
        health = maxHealth = hp;
    }

    /// <summary>
    /// The health left as a percentage of the maximum, 0 to 100.
    /// </summary>
    public float GetHealth()
    {
        return maxHealth > 0f ? Mathf.Clamp(health / maxHealth * 100f, 0f, 100f) : 0f;
    }

    /// <summary>
    /// The gun's hit (the host's `hit` command). The hit that takes health to zero kills once:
    /// the kill and headshot counts, the headshot banner, the EnemyDeath event, maybe a weapon
    /// drop, then the enemy is destroyed at the end of the frame.
    /// </summary>
    public void Damage(float amount, bool isHeadShot)
    {
        if (dead)
        {
            return;
        }
        health -= amount;
        if (health <= 0f)
        {
            dead = true;
            Die(isHeadShot);
        }
    }

    void Die(bool isHeadShot)
    {
        GameManager manager = GameManager.Instance;
        if (manager != null)
        {
            manager.killEnemyNum++;
            if (isHeadShot)
            {
                manager.headShotNum++;
            }
        }
        if (isHeadShot && SimpleHUD.Instance != null)
        {
            SimpleHUD.Instance.HeadShootEvent();
        }
        vp_GlobalEvent<Transform>.Send("EnemyDeath", transform);
        if (manager != null)
        {
            DropWeapon(manager);
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// One death in three (by UnityEngine.Random, so the same run drops the same way) leaves a
    /// random gun of WeaponManager's list that has a pickup, Game/PickUpWeapons/DisplayName.
    /// </summary>
    void DropWeapon(GameManager manager)
    {
        if (Random.Range(0, 3) != 0 || WeaponManager.Instance == null)
        {
            return;
        }
        List<string> names = new List<string>();
        foreach (WeaponItem item in WeaponManager.Instance.weapons)
        {
            if (item.isGun && !item.isGrenade && ResourceManager.GetInstance().GetPickUpWeaponItem(item.type.DisplayName) != null)
            {
                names.Add(item.type.DisplayName);
            }
        }
        if (names.Count > 0)
        {
            manager.CreatePickUpWeaponItem(transform.position, names[Random.Range(0, names.Count)]);
        }
    }

    /// <summary>
    /// GameController's SendMessage: how the enemy idles before it sees the player.
    /// </summary>
    void SetIdleBehavioueType(IdleBehaviour type)
    {
        idleBehaviour = type;
    }
}
