using UnityEngine;

/// <summary>
/// A coin of UIMoneyCollect: a copy of the template, told by SetOriginT which enemy it comes from,
/// flies to the coin counter for flyTime seconds and is gone.
/// </summary>
public class MoneyCollectItem : MonoBehaviour
{
    public float flyTime = 0.5f;

    void SetOriginT(Transform origin)
    {
        Destroy(gameObject, flyTime);
    }
}
