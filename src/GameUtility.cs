/*
 * Shared helpers live here. Delayed callbacks run as coroutines on one scene instance, reached
 * through a static reference that Awake sets and OnDestroy clears. Static helpers cover recursive
 * child lookup, clearing a transform's children, epoch timestamps, minute:second text, copying a
 * texture into a sprite, and saving a screen region as PNG. GetInstance returns null before Awake
 * and after destruction, so the instance methods rely on one GameUtility existing in the scene.
 * Pending delays end if this object is destroyed or deactivated, because their coroutines belong
 * to this component.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameUtility : MonoBehaviour {
    static GameUtility ist;
    public static GameUtility GetInstance()
    {
        return ist;
    }

    void Awake()
    {
        Init();
    }

    public void Init()
    {
        ist = this;
    }
    void OnDestroy()
    {
        ist = null;
    }


    public Coroutine DelayTime(float time,Action callBack,bool isInGame=false)
    {
      // The returned Coroutine lets a caller stop just this delay with StopCoroutine.
      return  StartCoroutine(DelayTimeCoroutine(time, callBack,isInGame));
    }
    public void DelayTime<T>(float time, Action<T> callBack, T arg1)
    {
         // arg1 is captured at call time. No Coroutine is returned, so only stopAllDelayTime can
         // cancel this delay.
         StartCoroutine(DelayTimeCoroutine<T>(time, callBack, arg1));
    }
    /// <summary>
    /// The delays are started from IEnumerator instances, which cannot be stopped by name, so every
    /// coroutine of this helper is stopped.
    /// </summary>
    public void stopAllDelayTime()
    {
        StopAllCoroutines();
    }
    public void DelayTimeChangeSkin(float time, Action callBack)
    {
        StartCoroutine(DelayTimechangeSkinCoroutine(time, callBack));
    }
    IEnumerator DelayTimechangeSkinCoroutine(float time, Action callBack)
    {
        yield return new WaitForSeconds(time);
        if (callBack != null)
        {
            callBack();
        }
    }
    IEnumerator DelayTimeCoroutine(float time,Action callBack,bool isInGame)
    {
        yield return new WaitForSeconds(time);
        if (callBack != null)
        {
            // && binds before ||. With isInGame set, the callback runs only when
            // GameManager.Instance evaluates true; without it, the callback always runs.
            if (isInGame&&GameManager.Instance||!isInGame)
            {
                callBack();
            }
        }
    }

    IEnumerator DelayTimeCoroutine<T>(float time, Action<T> callBack, T arg1)
    {
        yield return new WaitForSeconds(time);
        if (callBack != null)
        {
            callBack(arg1);
        }
    }


    public static Transform FindDeepChild(GameObject target_parent, string childName)
    {
        // Find checks direct children of target_parent first. Otherwise each child's subtree is
        // searched depth-first in child order, and the first match wins; null if none is found.
        Transform goChild = target_parent.transform.Find(childName);
        if (goChild == null)
        {
            foreach (Transform chlid in target_parent.transform)
            {
                goChild = FindDeepChild(chlid.gameObject, childName);
                if (goChild != null)
                {
                    return goChild;
                }
            }
        }
        return goChild;
    }
    public static T FindDeepChild<T>(GameObject target_parent, string childName) where T:Component
    {
        // Returns null both when no child matches and when the child lacks a T component.
        Transform child_tr = FindDeepChild(target_parent, childName);
        if (child_tr != null)
        {
            return child_tr.GetComponent<T>();
        }
        return null;
    }


    public static void DeleteAll(Transform tf)
    {
        // Children are collected first and destroyed afterwards. Unity defers Destroy to the end
        // of the frame, so tf still lists them as children until then.
        List<GameObject> goList = new List<GameObject>();
        for (int i = 0; i < tf.childCount; i++)
        {
            goList.Add(tf.GetChild(i).gameObject);
        }
        foreach (GameObject go in goList)
        {
            GameObject.Destroy(go);
        }
    }
    public void CreateDoMoveTips(string content)
    {
        // Each call instantiates a new tips object.
        GameObject go = GameObject.Instantiate(ResourceManager.GetInstance().GetTips());
        Tips tips = go.GetComponent<Tips>();
        tips.ShowTips(content, 2);
    }


    public static int ConvertDateTimeInt(System.DateTime time)
    {
        // The epoch is shifted to local time, so the count is true Unix seconds only when time is
        // itself a local time.
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return (int)(time - startTime).TotalSeconds;
    }

    public static long ConvertDateTimeInt_MillSeconds(System.DateTime time)
    {
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return (long)(time - startTime).TotalMilliseconds;
    }
    
    /// <summary>
    /// time 为秒
    /// </summary>
	public static string SecondToMinute(int time)
	{
		int min = 0;
		int sec = time;
		// Values under 60 keep min at 0 and use time as the seconds.
		if (sec >= 60)
		{
			min = sec / 60;
			sec = sec % 60;
		}
		// Minutes are zero-padded and never wrap into hours: 125 gives "02:05", 45 gives "00:45",
		// 3700 gives "61:40".
		return ((min < 10) ? "0" + min.ToString() : min.ToString()) + ":" + ((sec < 10) ? "0" + sec.ToString() : sec.ToString());
	}

    public static Sprite TextureToSprite(Texture texture)
    {
        Texture2D result = new Texture2D(texture.width, texture.height, TextureFormat.ARGB32, false);
        RenderTexture currentActiveRT = RenderTexture.active;
       
        RenderTexture tmp = RenderTexture.GetTemporary(
                    texture.width,
                    texture.height,
                    32);
        // Blitting into a temporary RenderTexture lets ReadPixels copy the texture to the CPU,
        // even if the source texture is not readable.
        Graphics.Blit(texture, tmp);
   
        RenderTexture.active = tmp;
        result.ReadPixels(new Rect(0, 0, tmp.width, tmp.height), 0, 0);
        result.Apply();
        // Restores the previous active target and frees the temporary, so the caller's render
        // state is unchanged.
        RenderTexture.active = currentActiveRT;
        RenderTexture.ReleaseTemporary(tmp);

        // Pivot Vector2.zero puts the sprite's origin at its bottom-left corner.
        return Sprite.Create(result, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
    }

    public Texture2D CaptureScreenshot2(Rect rect)
    {
        Texture2D tex = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.ARGB32, false);
        // ReadPixels reads from the active render target, so the captured image depends on when in
        // the frame this is called.
        tex.ReadPixels(rect, 0, 0);
        tex.Apply();

        byte[] bytes = tex.EncodeToPNG();
        string filename = Application.dataPath + "/Screenshot.png";
        // Every call overwrites the same Screenshot.png under Application.dataPath.
        System.IO.File.WriteAllBytes(filename, bytes);
        Debug.Log(string.Format("截屏了一张图片: {0}", filename));

        return tex;
    }

}
