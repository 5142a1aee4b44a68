/*
 * Runs the settings window: Awake wires the close, reload, main-menu, quit and audio toggle
 * handlers, and each enable syncs the toggles from ArchiveData. When a UIMainController exists,
 * reload and main-menu are hidden, more-game and quit are shown, and closing pops the controller;
 * without one, closing just deactivates this object. Toggle changes are saved to ArchiveData and
 * copied to AudioManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Setting : UIBaseWindow
{
    Button _btnClose;
    Button _btnReloadGame;
    Button _btnMainInterFace;
    Toggle _musicToggle;
    Toggle _soundToggle;

    Button _moreGameBtn;
    Button _leaveGameBtn;

    void Awake()
    {
        _btnClose = GameUtility.FindDeepChild<Button>(gameObject, "Button_Close");
        _btnReloadGame = GameUtility.FindDeepChild<Button>(gameObject, "Button_Reload");
        _btnMainInterFace = GameUtility.FindDeepChild<Button>(gameObject, "Button_BackMainIn");
        _musicToggle = GameUtility.FindDeepChild<Toggle>(gameObject, "Toggle_Music");
        _soundToggle = GameUtility.FindDeepChild<Toggle>(gameObject, "Toggle_Sound");
        _moreGameBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_MoreGame");
        _leaveGameBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_QuitGame");

        EventTriggerListener.OnClickAddListener(_btnClose, OnClickCloseBtn);
        EventTriggerListener.OnClickAddListener(_btnReloadGame, OnClickReloadBtn);
        EventTriggerListener.OnClickAddListener(_btnMainInterFace, OnClickMainInterFaceBtn);
        EventTriggerListener.OnClickAddListener(_leaveGameBtn, OnClickLeaveGame);
        EventTriggerListener.OnToggleValueChangedListener(_soundToggle, OnSoundToggleChanged);
        EventTriggerListener.OnToggleValueChangedListener(_musicToggle, OnMusicToggleChanged);
    }


    void Start()
    {
    }


    void OnEnable()
    {
        // With no UIMainController the four buttons keep whatever active state they already had.
        if (UIMainController.GetInstance())
        {
            _btnReloadGame.gameObject.SetActive(false);
            _btnMainInterFace.gameObject.SetActive(false);
            _moreGameBtn.gameObject.SetActive(true);
            _leaveGameBtn.gameObject.SetActive(true);
        }
        else
        {
        }


        // Re-read on every enable so the toggles match the stored audio settings.
        _musicToggle.isOn = ArchiveData.GetInstance().GetMusicIsOn();
        _soundToggle.isOn = ArchiveData.GetInstance().GetSoundIsOn();
    }


    void OnDisable()
    {
    }


    void OnSoundToggleChanged(bool isOn)
    {
        ArchiveData.GetInstance().SetSoundIsOn(isOn);
        AudioManager.instance.isSoundVolumeOn = isOn;
        // Only the sound toggle raises ON_VOLUME_CHANGED; the music toggle just sets the flag.
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("ON_VOLUME_CHANGED");
    }

    void OnMusicToggleChanged(bool isOn)
    {
        ArchiveData.GetInstance().SetMusicIsOn(isOn);
        AudioManager.instance.isMusicVolumeOn = isOn;
    }


    void OnClickCloseBtn()
    {
        if (UIMainController.GetInstance())
        {
            UIMainController.GetInstance().Pop();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void OnClickLeaveGame()
    {
        PlayFabManager.instance.ClearPlayFabData();
        // The quit runs in a coroutine on this object, so deactivating it within the 0.1 s stops
        // the quit.
        StartCoroutine(DelayTimeCallback(0.1f, () => { Application.Quit(); }));
        
    }

    void OnClickMainInterFaceBtn()
    {
        // The flag is set before the start scene loads.
        LoadingOnces.Instance.isShowAdsFromSettlement = true;
        LoadingScenesManager.GetInstance.LoadStartScene();
    }

    void OnClickReloadBtn()
    {
        LoadingScenesManager.GetInstance.ReloadNowScene();
    }


    void Update()
    {
    }

    /// <summary>
    /// Waits in scaled time via WaitForSeconds, then runs the callback once.
    /// </summary>
    IEnumerator DelayTimeCallback(float time, System.Action callBack)
    {
        yield return new WaitForSeconds(time);
        callBack.Invoke();
    }
}
