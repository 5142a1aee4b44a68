/*
 * Cycles the attached UI Image through the sprites in the BlingBling resources folder, moving to
 * the next frame every 0.1 seconds while it is shown. Awake sets the singleton, loads and
 * name-sorts the frames, and hides the image. While enabled, the component listens for
 * ON_Promotion_Ads_On, and that event's bool turns the image and the animation on or off together.
 * Update then swaps frames and wraps the index back to zero after the last one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Collections;

public class BlingGif : MonoBehaviour , EventListener {

	public static BlingGif instance = null;
	//第一个图片
	private Image _blingImage;
	[SerializeField]
	private float _waitingTime;
	//每张照片的间隔时间
	private float _eachWaitingTime = 0.1f;

	private List<SpriteRenderer> _gifSpriteList = new List<SpriteRenderer>();

	//表示能够开始循环
	private bool _isBlingBling;
	//换图的时间间隔
	private float _nextChangeTime;
	//当前图片的索引
	private int _gifIndex;
	private bool _isDisable;

	private void Awake(){
		instance = this;
		_blingImage = gameObject.GetComponent<Image> ();
		_gifSpriteList = GetBlingBlingSprites();
		_blingImage.enabled = false;
	}

	public List<SpriteRenderer> GetBlingBlingSprites(){
		List<SpriteRenderer> spriteRenderer = new List<SpriteRenderer>(Resources.LoadAll<SpriteRenderer>("BlingBling/"));
		// Sorting by name sets the frame order. Names compare as strings, so "10" sorts before
		// "2".
		spriteRenderer.Sort((v1,v2)=>{
			return v1.name.CompareTo(v2.name);
		});
		return spriteRenderer;
	}

	void OnEnable () {
		RegisterEvent ();
	}

	void OnDisable () {
		_isDisable = true;
		UnRegisterEvent ();
	}

	public void BlingBling(bool isLoadOk){
		_blingImage.enabled = isLoadOk;
		_isBlingBling = isLoadOk;
	}

	public void RegisterEvent(){
		EventDispatcher.GetInstance ().GetEventManagerInstance.AddEventListener<bool> ("ON_Promotion_Ads_On",BlingBling);
	}

	public void UnRegisterEvent(){
		EventDispatcher.GetInstance ().GetEventManagerInstance.RemoveEventListener<bool> ("ON_Promotion_Ads_On", BlingBling);
	}

	private void Update(){
		if (!_isBlingBling)
			return;
		// _nextChangeTime starts at 0, so the first frame appears on the first Update after the
		// event turns the animation on.
		if (_nextChangeTime < Time.time) {
			_blingImage.sprite = _gifSpriteList[_gifIndex].sprite;
			_nextChangeTime = Time.time+_eachWaitingTime;
			_gifIndex++;
			if (_gifIndex >= _gifSpriteList.Count) {
				_gifIndex = 0;
			}
		}
	}

	private IEnumerator DelayTimeCallBack(float time,Action callBack)
	{
		yield return new WaitForSeconds(time);
		callBack();

	}
}
