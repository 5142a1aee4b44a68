/*
 * Opens the in-game weapon selection panel through GameManager when a pointer presses this object,
 * after first recording the press time and resetting its press flags. The release and drag
 * handlers have empty bodies.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class BtnPressEvent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    private float pressTime;
    private float pressShowTime = 1f;
    private System.DateTime _pointDownTime = System.DateTime.MaxValue;

    private bool _isPointDown;
    private bool isShowChooseWeaponPlane;

    public void OnPointerDown(PointerEventData eventData)
    {
        pressTime = 0;
        _pointDownTime = System.DateTime.Now;
        _isPointDown = true;
        isShowChooseWeaponPlane = false;
        // Passing true sets GameManager's panel flag, activates the panel and rebuilds its weapon
        // list.
        GameManager.Instance.ShowWeaponChooseInGame(true);

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        
    }

    public void OnDrag(PointerEventData eventData)
    {

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        
    }

    private void Update()
    {
    }
}
