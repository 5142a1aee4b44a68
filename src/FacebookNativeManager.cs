/*
 * Keeps a FacebookNativeAds child alive across scene loads and forwards load, reset and loaded
 * queries to it. When the child was not found under this object, these calls do nothing or return
 * false. The static instance is set in Awake. When started as a coroutine, DelayTimeCallback runs
 * a callback after a delay given in seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacebookNativeManager : MonoBehaviour
{
    public static FacebookNativeManager instance = null;
    public FacebookNativeAds _facebookNativeAds;

    private void Awake()
    {
        instance = this;
        _facebookNativeAds = GameUtility.FindDeepChild<FacebookNativeAds>(gameObject, "FacebookNativeAds");
        DontDestroyOnLoad(gameObject);
    }

    //判断这个广告是否加载
    public bool IsLoaded()
    {
        if(_facebookNativeAds == null)
        {
            return false;
        }
        return _facebookNativeAds.IsLoaded();
    }

    public void LoadNativeAds()
    {
        if (_facebookNativeAds != null)
        {
            _facebookNativeAds.CheckIsLoadAD();
        }
    }

    public void RestFacebookNative()
    {
        if(_facebookNativeAds != null)
        {
            _facebookNativeAds.Dispose();
        }
    }

    public void ShowFacebookNativeAds()
    {
    }

    IEnumerator DelayTimeCallback(float time, System.Action callBack)
    {
        yield return new WaitForSeconds(time);
        callBack();
    }

    public void Register()
    {
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
