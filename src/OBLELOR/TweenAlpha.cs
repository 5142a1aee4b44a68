using UnityEngine;

namespace OBLELOR
{
    public class TweenAlpha : MonoBehaviour
    {
        public float to = 0f;
        public float duration = 1f;
        int tweenId = -1;

        public void OnEnable()
        {
            // Loops between the text's current alpha and `to`, taking duration each way. The loop of
            // an earlier enable is cancelled first, so only one runs.
            LeanTween.cancel(tweenId);
            tweenId = LeanTween.alphaText(GetComponent<RectTransform>(), to, duration).setLoopPingPong().id;
        }
    }
}
