/*
 * Moves a UI element between its resting anchored position and a requested one, with static calls
 * that forward to the most recently awakened instance. Start records the resting position, so
 * hiding before Start restores a zero position.
 */
using UnityEngine;

public class NativeADInGame : MonoBehaviour
{

	protected RectTransform rt_NativeAd;
	protected Vector3       nativeOriginPoint;

	/// <summary>
	/// Set by each Awake; the static calls do nothing while it is null.
	/// </summary>
	private static NativeADInGame Instance = null;

	public	NativeADInGame ()
	{

	}	// method : ctor.

	public	void	Awake ()
	{
		Instance	= this;
	}	// method : Awake

	public	void	OnDisable ()
	{
		// Disabling an older object leaves a newer registered instance in place.
		if(Instance == this)
		{
			Instance	= null;
		}	// if : Instance
	}	// method : OnDisable

	private	void	Start ()
	{
		if (!this.rt_NativeAd)
		{
			this.rt_NativeAd	= GetComponent <RectTransform> ();
		}	// if : NativeAd

		// HideNative moves the element back to this position.
		this.nativeOriginPoint	= this.rt_NativeAd.anchoredPosition3D;
	}	// method : Start

	public	static	void	ShowNative (Vector3 point)
	{
		if (Instance == null)
		{
			return;
		}	// if : null

		Instance.ShowNativeAt (point);
	}	// method : ShowNative

	public	void	ShowNativeAt (Vector3 point)
	{
		if (this.rt_NativeAd)
		{
			this.rt_NativeAd.anchoredPosition3D	= point;

			// Notifies any scripts on the element's object, and raises no error if none handles
			// it.
			this.rt_NativeAd.SendMessage ("BeginFlip", SendMessageOptions.DontRequireReceiver);
		}
	}	// method : ShowNativeAt

	public	static	void	Hide ()
	{
		if (Instance == null)
		{
			return;
		}	// if : null

		Instance.HideNative ();
	}	// method : Hide

	public	void	HideNative ()
	{
		if (this.rt_NativeAd)
		{
			this.rt_NativeAd.anchoredPosition3D	= this.nativeOriginPoint;

			this.rt_NativeAd.SendMessage ("EndFlip", SendMessageOptions.DontRequireReceiver);
		}	// if : rt_NativeAd
	}	// method : HideNative
}
