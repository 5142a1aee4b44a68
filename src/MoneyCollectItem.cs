using UnityEngine;

/// <summary>
/// A coin of UIMoneyCollect: a copy of the template, told by SetOriginT which enemy it comes from;
/// it stays where it was made and is gone after flyTime seconds.
/// </summary>
public class MoneyCollectItem : MonoBehaviour
{
    public float flyTime = 0.5f;

    void SetOriginT(Transform origin)
    {
        Destroy(gameObject, flyTime);
    }
}
