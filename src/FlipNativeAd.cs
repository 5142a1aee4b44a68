/*
 * Flips flipObject horizontally on a repeating timer. Once BeginFlip sets the flag, Update calls
 * Flip whenever loopDelay seconds of real time have passed. Flip tweens the x scale to -1 and then
 * back to 1, ignoring time scale.
 */
using UnityEngine;
using UnityEngine.UI;


	public class FlipNativeAd : MonoBehaviour
	{

	public GameObject flipObject;

		public float flipDuration = 0.3f;
		public float loopDelay = 5f; 
		public bool startFlip;

		/// <summary>
		/// This starts at zero, so the first flip waits only until the real time since startup
		/// reaches loopDelay.
		/// </summary>
		protected float lastFlipTime;

	public void BeginFlip()
	{
        if (flipObject)
		    startFlip = true;
	}

	public void Flip(float delay = 0f)
	{
		TweenScale ts = TweenScale.Begin(flipObject, flipDuration, new Vector3(-1f, 1f, 1f));
		ts.ignoreTimeScale = true;
		ts.method = UITweener.Method.EaseInOut;
		ts.onFinished.Add(new EventDelegate(delegate ()
		{
			TweenScale tweener = TweenScale.Begin(flipObject, flipDuration, new Vector3(1f, 1f, 1f));
			tweener.ignoreTimeScale = true;
		}));
	}



	public void EndFlip()
	{
		startFlip = false;
	}

	public void Update()
	{
		if (startFlip && lastFlipTime + loopDelay <= Time.realtimeSinceStartup)
		{
			Flip(0f);
			lastFlipTime = Time.realtimeSinceStartup;
		}
	}

}
