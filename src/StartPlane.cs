/*
 * Runs the title menu: Play and More push their windows onto the main UI controller's stack, and
 * Rate opens the store rating URL. The in-game music is started from both the window-enter
 * callback and OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartPlane : UIBaseWindow
{
    private Button _playBtn;
    private Button _moreBtn,_rateBtn;
    private Text Text_Google;

    void Awake()
    {
        _playBtn = GameUtility.FindDeepChild<Button>(gameObject, "ButtonPlay");
        _moreBtn = GameUtility.FindDeepChild<Button>(gameObject, "ButtonMore");
        _rateBtn = GameUtility.FindDeepChild<Button>(gameObject, "ButtonRate");

        EventTriggerListener.OnClickAddListener(_playBtn, onClickPlayBtn, true);
        EventTriggerListener.OnClickAddListener(_moreBtn, onClickMoreBtn, true);
        EventTriggerListener.OnClickAddListener(_rateBtn, onClickRateBtn, true);
    }

    private void onClickPlayBtn()
    {
        UIMainController.GetInstance().Push(UIType.MapChoosePlane);
    }

    private void onClickMoreBtn()
    {
        UIMainController.GetInstance().Push(UIType.MoreGame);
    }

    private void onClickRateBtn()
    {
        Application.OpenURL(GameConfig.RateGameAndroidUrl);
    }

    /// <summary>
    /// Called through the UIBaseWindow hook. OnEnable makes the same call, so entering the window
    /// can start the music twice.
    /// </summary>
    public override void OnWindowEnter()
    {
        AudioManager.instance.PlayBackGroundMusic(MusicType.Music_InGame, true);
    }

    void OnEnable()
    {
        AudioManager.instance.PlayBackGroundMusic(MusicType.Music_InGame, true);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
