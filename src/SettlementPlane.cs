/*
 * Settlement window type with no behaviour beyond its UIBaseWindow base.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SettlementPlane : UIBaseWindow
{
    void Start()
    {
    }

    void Update()
    {
    }
}
