/*
 * Supplies mobile look input by routing vp_InputMobile's look-axis callback to ETCInput while the
 * component is enabled.
 */
using UnityEngine;

public class LookController : MonoBehaviour
{
    #region MonoBehavioue Functions
    public void OnEnable()
    {
        vp_InputMobile.LookAxisCallback += GetLook;
    }
    public void OnDisable()
    {
        vp_InputMobile.LookAxisCallback -= GetLook;
    }
    private float GetLook(string id)
    {
        return ETCInput.GetAxis(id);
    }
    #endregion
}
