/*
 * Drives the in-game HUD. Awake publishes the static Instance, finds the widgets and wires the
 * shop and settings buttons. Update then polls the player event handler and the global events
 * every frame to redraw the ammo, health, enemy and clock text. It also times the hurt overlay and
 * runs a pulsing clock color when little time is left. When GameConfig.isShowCornerMark is set, it
 * also uses touch input to time the promotion icon. Outside code triggers the effects through
 * ShowHurtImage and HeadShootEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class SimpleHUD : MonoBehaviour
{
    /// <summary>
    /// Static reference set in Awake; if more than one HUD wakes, the last one wins.
    /// </summary>
    public static SimpleHUD Instance = null;
    public vp_PlayerEventHandler player;
    public Text enemyText;
    public Text hpText;
    public Text clipText;
    public Text clockText;
    public Text lvText;

    public Color timeWarnColor = Color.red;
    public float timeWarnDuration = 1.0f;
    public int timeWarnThreshold = 15;

    protected LTDescr timeWarningEvent;
    private   Image   _img_HurtSelf;
    private   float   _middleHurtTime;
    /// <summary>
    /// Each ShowHurtImage call resets the countdown to this value, so repeated hits extend the
    /// overlay.
    /// </summary>
    private   float   _hurtShowTime = 0.5f;
    private   bool    _isShowHurtImage;

    private Setting _settingObj;
    private Button  _settingBtn, _butBtn;

    void Awake()
    {
        Instance = this;
        _settingObj = GameUtility.FindDeepChild<Setting>(this.gameObject, "Setting");
        _settingBtn = GameUtility.FindDeepChild<Button>(this.gameObject, "Button_Set");
        _headShoot = GameUtility.FindDeepChild<DOTweenAnimation>(this.gameObject, "HeadShoot");
        _moreGameIcon = GameUtility.FindDeepChild<Image>(this.gameObject, "AdsPromotionIcon_parent");

        _butBtn = GameUtility.FindDeepChild<Button>(this.gameObject, "Button_GameShop");
        _settingObj.gameObject.SetActive(false);
        _headShoot.gameObject.SetActive(false);
        EventTriggerListener.OnClickAddListener(_butBtn, () =>
        {
            if (GameManager.Instance != null)
            {
                GameManager.Instance.OnClickBuyBtn();
            }
        }, true);
        EventTriggerListener.OnClickAddListener(_settingBtn, () =>
        {
            _settingObj.gameObject.SetActive(true);
        }, true);
    }

    void Start()
    {
        _img_HurtSelf = GameUtility.FindDeepChild<Image>(this.gameObject, "Image_HurtSelf");
        _img_HurtSelf.gameObject.SetActive(false);
        // Turning off raycastTarget lets touches pass through the overlay to the controls beneath
        // it.
        _img_HurtSelf.raycastTarget = false;
        // Falls back to a scene search when no player handler is assigned. Update reads player
        // without any null check.
        if (!player) { player = FindObjectOfType<vp_PlayerEventHandler>(); }
        if (lvText) { lvText.text = GameConst.GetInstance().currentMapLevel.ToString(); }
    }

    public void ShowHurtImage()
    {
        _img_HurtSelf.gameObject.SetActive(true);
        _middleHurtTime = _hurtShowTime;
        _isShowHurtImage = true;
    }

    public void HeadShootEvent()
    {
        AudioManager.instance.PlayEffect(SoundType.Sound_HeadShoot);
        // StopCoroutine by name needs the string form of StartCoroutine. Stopping it lets a new
        // headshot restart the full 2.5 s window, so an earlier timer cannot hide the replayed
        // animation.
        StopCoroutine("HeadShootWaitingTime");
        _headShoot.gameObject.SetActive(true);
        _headShoot.DORewind();
        _headShoot.DORestart();
        StartCoroutine("HeadShootWaitingTime");
    }

    IEnumerator HeadShootWaitingTime()
    {
        yield return new WaitForSeconds(2.5f);
        _headShoot.gameObject.SetActive(false);
    }

    void Update()
    {
        if (_isShowHurtImage)
        {
            // The check comes before the decrement, so the overlay is hidden on the first frame
            // after the time has dropped to 0 or below.
            if (_middleHurtTime <= 0)
            {
                _isShowHurtImage = false;
                _img_HurtSelf.gameObject.SetActive(false);
            }
            _middleHurtTime -= Time.deltaTime;
        }
        if (clipText)
        {
            // Weapon index 0 is treated as having no weapon and shows "0/0".
            if (player.CurrentWeaponIndex.Get() > 0)
            {
                clipText.text = player.CurrentWeaponAmmoCount.Get().ToString() + "/" + player.CurrentWeaponClipCount.Get().ToString();
            }
            else
            {
                clipText.text = "0/0";
            }
        }
        if (hpText)
        {
            int hp = (int)player.Health.Get();
            // Negative health is shown as "0".
            hpText.text = (hp < 0) ? "0" : hp.ToString();
        }
        if (enemyText)
        {
            enemyText.text = vp_GlobalEventReturn<string>.Send("GetEnemyInfo");
        }
        if (clockText)
        {
            int currentSeconds = vp_GlobalEventReturn<int>.Send("GetTimeLeft");
            clockText.text = GameUtility.SecondToMinute(currentSeconds);
            // With the threshold at 15, the warning starts when 14 seconds remain. A non-null
            // timeWarningEvent marks the ping-pong tween as running, so it is started only once
            // and is cancelled when the time goes back to the threshold or above.
            if (currentSeconds < timeWarnThreshold)
            {
                if (timeWarningEvent == null)
                {
                    timeWarningEvent = LeanTween.textColor(clockText.GetComponent<RectTransform>(), timeWarnColor, timeWarnDuration).setLoopPingPong();
                }
            }
            else if (timeWarningEvent != null)
            {
                LeanTween.cancel(timeWarningEvent.id);
                timeWarningEvent = null;
            }
        }
        if (GameConfig.isShowCornerMark)
        {
            // Any touch hides the icon if it is showing and resets the countdown. With no touch,
            // one random delay of 2 to 4 seconds is picked, and the icon is faded in once that
            // time has passed.
            if (Input.touchCount > 0)
            {
                if (_isPromotionIconPlayedForward)
                {
                    DotweenIconFadeOut();
                }
                _isStartPromotionCountDown = false;
            }
            else
            {
                if (!_isStartPromotionCountDown)
                {
                    _isStartPromotionCountDown = true;
                    _promotionWaitingTime = Random.Range(2f, 4f);
                    _nextShowPromotionTime = Time.time + _promotionWaitingTime;
                }
                if (Time.time > _nextShowPromotionTime && _isStartPromotionCountDown)
                {
                    if (!_isPromotionIconPlayedForward)
                    {
                        DotweenIconFadeIn();
                    }
                }
            }
        }
    }

    private Image _moreGameIcon;

    private void DotweenIconFadeIn()
    {
    }

    private void DotweenIconFadeOut()
    {
        _isPromotionIconPlayedForward = false;
        // Slides the icon back to anchored position zero over 1.2 s, snapping to whole units.
        _moreGameIcon.rectTransform.DOAnchorPos(Vector2.zero, 1.2f, true);
    }

    private bool  _isPromotionIconPlayedForward;
    private bool  _isStartPromotionCountDown;
    private float _promotionWaitingTime = 2f;
    private float _nextShowPromotionTime;
    private DOTweenAnimation _headShoot;
}
