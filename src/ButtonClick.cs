/*
 * While enabled, adds a listener to the required Button; each click dispatches the chosen
 * LeanTween event unless it is NONE, and plays the clip if one is set.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(Button))]
public class ButtonClick : MonoBehaviour
{
	public Event EventId;

	public AudioClip clickClip;

	public void OnEnable()
	{
        btn = GetComponent<Button>();
		if (btn)
		{
            btn.onClick.AddListener(OnButtonClick);
		}
	}

	void OnButtonClick()
	{
        if (EventId != Event.NONE)
            LeanTween.dispatchEvent((int)EventId);

		if (clickClip)
		{
			LeanAudio.play(clickClip);
		}

        Debug.Log("button Clicked");
    }

	public void OnDisable()
	{
		if (btn)
		{
            btn.onClick.RemoveListener(OnButtonClick);
		}
	}

    private Button btn;

}
