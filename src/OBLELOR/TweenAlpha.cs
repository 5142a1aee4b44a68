using UnityEngine;

namespace OBLELOR
{
    public class TweenAlpha : MonoBehaviour
    {
        public float to = 0f;
        public float duration = 1f;

        public void OnEnable()
        {
            // Loops between the text's current alpha and `to`, taking duration each way.
            LeanTween.alphaText(GetComponent<RectTransform>(), to, duration).setLoopPingPong();
        }
    }
}
