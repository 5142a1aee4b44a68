// Stand-in for UFPS's grenade and explosion and the AS bullet kit used with it; there is no physics world to fly in.
using UnityEngine;

public class vp_Grenade : MonoBehaviour
{
    /// <summary>
    /// Without physics the throw has nothing to push.
    /// </summary>
    public void AddFoeceToGrenade()
    {
    }
}

public class vp_Explosion : MonoBehaviour
{
}

/// <summary>
/// Without a physics world a shot flies nowhere and hits nothing, so only firePosition is kept.
/// </summary>
public class AS_Bullet : MonoBehaviour
{
    public Vector3 firePosition;

    /// <summary>
    /// A pooled bullet forgets its last shot.
    /// </summary>
    public void Clear()
    {
        firePosition = Vector3.zero;
    }

    public void AS_Awake(float damage)
    {
    }

    public void SetSource(Transform source)
    {
    }

    public void AS_Start()
    {
    }
}
