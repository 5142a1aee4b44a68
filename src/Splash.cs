/*
 * Runs the splash screen. Awake makes sure a LoadingOnces object exists, creating it from a
 * Resources prefab if needed, and sets the static instance. LoadScene waits half a second, stores
 * bottomGrid's width and height in LoadingOnces as the screen size, then has LoadingScenesManager
 * load the start scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Splash : MonoBehaviour
{

    public static Splash instance = null;

    public RectTransform bottomGrid;

    void Awake()
    {
        if (!LoadingOnces.Instance)
        {
            GameObject loadingOnces = Instantiate(Resources.Load("LoadingOnce/LoadingOnce")) as GameObject;
            loadingOnces.name = "LoadingOnces";
        }
        instance = this;
    }

    public void LoadScene()
    {
        // Started by name, so StopCoroutine with the same string can stop it.
        StartCoroutine("LoadingStartScene");
    }

    IEnumerator LoadingStartScene()
    {
        yield return new WaitForSeconds(0.5f);
        LoadingOnces.Instance.screenWidth = bottomGrid.GetComponent<RectTransform>().rect.width;
        LoadingOnces.Instance.screenHeight = bottomGrid.GetComponent<RectTransform>().rect.height;
        LoadingScenesManager.GetInstance.LoadStartScene();
    }
    // Update is called once per frame
    void Update()
    {

    }
}
