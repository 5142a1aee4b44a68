/*
 * Destroys its own game object as soon as it is left without a parent transform.
 */
using UnityEngine;

public class AutoDestroyByRemove : MonoBehaviour
{
    public void OnTransformParentChanged()
    {
        if (transform.parent == null)
        {
            Destroy(this.gameObject);
        }
    }
}
