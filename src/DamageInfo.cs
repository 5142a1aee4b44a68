/*
 * Carries the data of one hit: the amount of damage, the collider that was struck, and the force
 * to apply to it.
 */
using UnityEngine;
using ParagonAI.BaseScript;
using TeamUtility.IO;
using TalroDor.VSRATE;

public class DamageInfo
{
    public float damage;
    //哪个部位击中
    public Collider hit;
    //施加击中后的力
    public Vector3 force;

    public DamageInfo(float damage, Collider hit, Vector3 force)
    {
        this.damage = damage;
        this.hit = hit;
        this.force = force;
    }
}
