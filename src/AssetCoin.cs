/*
 * Shows the player's coin count in a child Text and animates it when the amount changes. Awake
 * finds the children and wires the add button, which opens the shop through MapChoosePlane when it
 * exists. Start shows the stored amount. While the component is enabled it listens for
 * OnMoneyNumChanged. The handler reads the new total from ArchiveData and runs a coroutine that
 * counts the label from the old amount to the new one, one step per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class AssetCoin : MonoBehaviour, EventListener
{

    private Text _coinNumTxt;
    private Button _addCoinBtn;

    void Awake()
    {
        _coinNumTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_Num");
        _addCoinBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Add");
        EventTriggerListener.OnClickAddListener(_addCoinBtn, OnClickAddCoinBtn, true);
    }

    // Use this for initialization
    void Start()
    {
        currentDisplay = ArchiveData.GetInstance().GetPlayerMoney();
        if (_coinNumTxt)
        {
            _coinNumTxt.text = currentDisplay.ToString();
        }
    }



    private void OnClickAddCoinBtn()
    {
        if (MapChoosePlane.Instance != null)
        {
            MapChoosePlane.Instance.OnClickShopBtn();
        }
    }

    public void OnEnable()
    {
        RegisterEvent();
    }

    public void OnDisable()
    {
        UnRegisterEvent();
    }

    public void RegisterEvent()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<int>(EventStringEnum.OnMoneyNumChanged, OnMoneyChanged);
    }

    public void UnRegisterEvent()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<int>(EventStringEnum.OnMoneyNumChanged, OnMoneyChanged);
    }

    void OnMoneyChanged(int oldMoney)
    {
        addTo = ArchiveData.GetInstance().GetPlayerMoney();
        // The event's argument is the amount to count up or down from, not the new total.
        currentDisplay = oldMoney;
        StartCoroutine(DynamicDisplayMoeny(addTo, currentDisplay, addPerTime));
    }

    int addTo;
    int currentDisplay;
    int addPerTime = 50;

    IEnumerator DynamicDisplayMoeny(int to, int from = 0, int time = 50)
    {
        if (_coinNumTxt != null)
        {
            int diff = to - from;
            // The step is the difference spread over `time` frames: 100 to 1100 with time 50 gives
            // 1000/50 = 20 per frame, so 50 frames.
            int step = Mathf.CeilToInt(diff / (float)time);
            // CeilToInt turns small negative ratios into zero, e.g. -30/50 = -0.6 gives 0, so the
            // sign is restored here; a zero step would never reach the target. A zero difference
            // never enters the loop.
            if (step == 0)
            {
                step = diff > 0 ? 1 : -1;
            }

            while (from != to)
            {
                // The last partial step snaps to the target: 0 to 1010 gives step ceil(20.2) = 21,
                // and after 48 frames at 1008 the remaining 2 is set directly.
                if (Mathf.Abs(to - from) >= Mathf.Abs(step))
                {
                    from += step;
                }
                else
                {
                    from = to;
                }
                _coinNumTxt.text = from.ToString();
                yield return null;
            }
        }
        // This runs even when the label is missing, so the stored display value still ends at the
        // target.
        currentDisplay = to;
    }



    // Update is called once per frame
    void Update()
    {

    }
}
