/*
 * Makes this object's Image blink every half second, starting half a second after each enable, by
 * alternating full white with a translucent tint.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowColor : MonoBehaviour {
    public bool isToUnOpaque = false;

    private Image _changeColorImg;
    private int _changeTimes = 0;

    private void Awake()
    {
        _changeColorImg = gameObject.GetComponent<Image>();
    }


    private void OnEnable()
    {
        _changeTimes = 0;
        InvokeRepeating("ChangeImageIsOpaque", 0.5f, 0.5f);
    }

    private void OnDisable()
    {
        CancelInvoke();
    }

    private void ChangeImageIsOpaque()
    {
        // isToUnOpaque picks the phase: when true the first tick (count 0) dims, otherwise the
        // second does; OnEnable resets the count so the phase restarts.
        bool isDimmed = isToUnOpaque ? _changeTimes%2 == 0 : _changeTimes % 2 == 1;

        // The sum's alpha is 1 - 0.5882353, about 0.41.
        _changeColorImg.color = isDimmed ? Color.white + new Color(1, 1, 1, 0 - 0.5882353f) : Color.white;

        _changeTimes++;
    }

    // Update is called once per frame
	void Update () {
	
	}
}
