using UnityEngine;

public class FireWater : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<vp_FPPlayerDamageHandler>())
        {
            // 100 damage per entry into the trigger; staying inside deals no further damage.
            other.gameObject.GetComponent<vp_FPPlayerDamageHandler>().Damage(100);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
