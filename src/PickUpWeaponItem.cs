/*
 * A weapon pickup spawned from GameManager's pool. Touching a Player-tagged collider plays the
 * pickup sound and raises ON_PICK_UP_WEAPON_ITEM with this object, weaponName and weaponIndex.
 * Each enable also starts a 3 to 5 second timer that returns the item to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PickUpWeaponItem : MonoBehaviour
{
    public string weaponName = string.Empty;
    public int weaponIndex = 0;//武器索引test

    public AudioSource audioSource;
    public AudioClip pickUpClip;

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            if (audioSource && pickUpClip)
            {
                audioSource.PlayOneShot(pickUpClip);
            }
            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<GameObject, string, int>("ON_PICK_UP_WEAPON_ITEM", this.gameObject, weaponName, weaponIndex);
        }
    }

    private void OnEnable()
    {
        StartCoroutine(DelayTimeCallBack(Random.Range(3f, 5f),
            () =>
        {
            // A pickup that was despawned earlier is disabled, which stops this coroutine before
            // it fires.
            if (GameManager.Instance && this.gameObject != null)
                GameManager.Instance.SpawnPool_DesSPawn(transform);
        }));
    }

    IEnumerator DelayTimeCallBack(float time, System.Action callBack)
    {
        yield return new WaitForSeconds(time);
        callBack();
    }

}
