/*
 * Makes a repeating pulse. Every invokeTime seconds it clones the first child Image and resets the
 * clone's transform under the same parent. Over time seconds it tweens the clone from alphaNum
 * opacity and scale 1 to targetScale and full transparency, then destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DoScaleAnimation : MonoBehaviour
{
    private Image createImg;
    public float time = 1.5f;
    public float alphaNum = 0.5f;
    public Ease targetEase = Ease.Linear;
    public float targetScale = 1.2f;
    public float invokeTime = 1.0f;

    void Awake()
    {
        createImg = transform.GetChild(0).GetComponent<Image>();
        Invoke("CreateAnimation", invokeTime);
    }

    void CreateAnimation()
    {
        Image targetImg = Instantiate(createImg);
        targetImg.enabled = true;
        targetImg.transform.parent = createImg.transform.parent;
        targetImg.transform.localPosition = Vector3.zero;
        targetImg.transform.localScale = Vector3.one;
        targetImg.transform.localEulerAngles = Vector3.zero;
        targetImg.color = new Color(1f, 1f, 1f, alphaNum);
        targetImg.transform.DOScale(Vector3.one * targetScale, time).SetEase(targetEase);
        targetImg.DOFade(0, time).SetEase(Ease.Linear);
        // DestroyObj removes each clone when its tween ends, so clones don't pile up while the
        // loop keeps rescheduling itself.
        DestroyObj destroyObj =  targetImg.gameObject.AddComponent<DestroyObj>();
        destroyObj.DestroySelfObj(time);
        Invoke("CreateAnimation", invokeTime);
    }
}
