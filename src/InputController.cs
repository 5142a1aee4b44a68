/*
 * Supplies mobile movement input by routing vp_InputMobile's move-axis callback to ETCInput while
 * the component is enabled.
 */
using UnityEngine;


public class InputController : MonoBehaviour
{

    #region MonoBehaviour Functions

    public void OnEnable()
    {
        vp_InputMobile.MoveAxisCallback += GetMove;
    }

    private float GetMove(string id)
    {
        return ETCInput.GetAxis(id);
    }

    public void OnDisable()
    {
        vp_InputMobile.MoveAxisCallback -= GetMove;
    }
    #endregion

}
