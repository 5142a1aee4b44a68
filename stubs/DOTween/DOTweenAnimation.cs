// Stand-in for DOTween Pro's DOTweenAnimation: a component that scales or fades its own object, set up in the prefab.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum DOTweenAnimationType
    {
        Scale,
        Fade
    }

    /// <summary>
    /// Tweens its object's uniform scale (Scale) or its Graphic's alpha (Fade) between the value
    /// the object had when first used and endValueFloat; isFrom runs it from endValueFloat back.
    /// It plays only when restarted and stays reusable, as with autoKill off.
    /// </summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType = DOTweenAnimationType.Scale;
        public float endValueFloat;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public bool isFrom;

        bool captured;
        float ownValue;
        Tweener tween;

        /// <summary>
        /// Stops the animation and puts the object back at its start value.
        /// </summary>
        public void DORewind()
        {
            if (tween != null)
            {
                tween.Kill();
                tween = null;
            }
            Apply(0f);
        }

        /// <summary>
        /// Plays the animation again from its start.
        /// </summary>
        public void DORestart()
        {
            DORewind();
            tween = new Tweener(this, duration, Apply).SetEase(easeType);
        }

        void Apply(float p)
        {
            if (!captured)
            {
                captured = true;
                ownValue = animationType == DOTweenAnimationType.Scale ? transform.localScale.x : GetComponent<Graphic>().color.a;
            }
            float from = isFrom ? endValueFloat : ownValue;
            float to = isFrom ? ownValue : endValueFloat;
            float value = from + (to - from) * p;
            if (animationType == DOTweenAnimationType.Scale)
            {
                transform.localScale = new Vector3(value, value, value);
            }
            else
            {
                ShortcutExtensions.SetAlpha(GetComponent<Graphic>(), value);
            }
        }
    }
}
