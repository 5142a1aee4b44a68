/*
 * A loading screen window that shows a banner while it is enabled and moves a progress image while
 * a scene loads in the background.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 加载场景脚本
/// </summary>
public class LoadingGame : UIBaseWindow
{
    private Button continueBtn;
    private Image loadingImg;
    private Image _image_SliderContent;

    private AsyncOperation async;

    private float _bulletPositionY;
    [SerializeField] private float _bulletWidth = 666f;


    private void Awake()
    {
        continueBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Continue");
        _image_SliderContent = GameUtility.FindDeepChild<Image>(gameObject, "Image_SliderContent");
    }

    private void Update()
    {
    }

    private void OnEnable()
    {
        AdIronSourcesManager.instance.ShowBanner();
    }

    private void OnDisable()
    {
        AdIronSourcesManager.instance.HideBanner();
    }

    /// <summary>
    /// 边加载边显示进度
    /// </summary>
    /// <param name="sceneName"></param>
    /// <returns></returns>
    public IEnumerator LoadScene(string sceneName)
    {
        // Must run as a coroutine. Activation is held back, and Unity stops reporting progress at
        // 0.9 while it is held. So the loop waits for 0.9, and the bar is then set to full by hand
        // before the scene is allowed to switch.
        async = SceneManager.LoadSceneAsync(sceneName);

        _bulletPositionY = _image_SliderContent.rectTransform.localPosition.y;
        // The serialized width is replaced by the image's current width, so the bar travels the
        // image's own size.
        _bulletWidth = _image_SliderContent.rectTransform.sizeDelta.x;
        SetBulletPosition(0f);

        async.allowSceneActivation = false;

        while (async.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();

            SetBulletPosition(async.progress);
        }

        yield return new WaitForEndOfFrame();

        SetBulletPosition(1);
        //图片动态加载，全部加载到1后  显示进度条比较慢  并且这时候场景还未加载 所以切换场景 暂时停顿0.1s
        yield return new WaitForSeconds(0.1f);
        async.allowSceneActivation = true;

    }

    private void SetBulletPosition(float asyncValue)
    {
        // Example: a width of 666 and progress of 0.45 put the image's x at 299.7, keeping its
        // starting y.
        _image_SliderContent.rectTransform.anchoredPosition3D = new Vector3(_bulletWidth * asyncValue, _bulletPositionY, 0);
    }

}
