/*
 * Runs one timed round of a map level. Enemy count and enemy health come from the level, and
 * enemies spawn in small waves at the least-used spawn points. The round ends when all enemies are
 * cleared, when time runs out, or when the player dies. Other scripts reach it through the static
 * instance and the global events registered in OnEnable, and each EnemyDeath event refills the
 * wave. Update runs the clock and the end checks only while the status is INGAME. Two seconds
 * after the round ends, OnFinishStep shows the finish panel, saves level progress and sets a
 * reward that a rewarded video can double.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using ParagonAI.BaseScript;
using UnityEngine.Analytics;
using TalroDor.VSRATE;

public class GameController : MonoBehaviour, EventListener
{

    public vp_PlayerEventHandler m_Player;

    /// <summary>
    /// Enemy prefabs taken from the ResourceManager in Awake; SpawnEnemy picks one of them at
    /// random for each enemy.
    /// </summary>
    private GameObject[] enemiesObjects;
    public List<Transform> enemiesSpwanPosition;
    public int enemiesCount;
    public RectTransform rt_Pause;
    public RectTransform rt_Finish;
    public RectTransform rt_Controllers;
    public AudioClip ac_Start;
    public AudioClip ac_Success;
    public AudioClip ac_Failed;
    public AudioSource audioSource;

    public enum GameStatu
    {
        NONE,
        PENDING,
        INGAME,
        FAILD,
        SUCCESS,
        PAUSED,
        INIT
    }

    static public GameController instance = null;

    protected int timeLeft;
    protected GameStatu curStatu;
    protected int level;
    public int totalGameTime = 90;
    protected int enemyDeathCounter;
    protected int enemyGenerated;
    protected float enemyHealth = 10f;
    public int rewardPerEnemy = 300;
    /// <summary>
    /// How many enemies have been placed at each spawn point, keyed by the point's Transform;
    /// SpawnEnemy reads it to spread enemies evenly.
    /// </summary>
    protected Dictionary<Transform, int> spawnCountAtPoint;
    protected int reward;
    private int alreadySpawnEnemyCount;
    /// <summary>
    /// Enemies spawned and not yet dead; LivePeople wraps this same field.
    /// </summary>
    private int livePeople;
    /// <summary>
    /// The part of a second carried between frames by GameTimeCounter.
    /// </summary>
    private float gameTimeTicket;
    /// <summary>
    /// Largest number of enemies alive at once; Start lowers it to 2 below level 10.
    /// </summary>
    private int eachPerEnemy = 3;

    public void Awake()
    {
        // Assigned in Awake so that other scripts can use the instance from their own Start.
        instance = this;
        if (!audioSource)
        {
            audioSource = GetComponent<AudioSource>();
        }
        enemiesObjects = ResourceManager.GetInstance().GetEnemyObjects();

        ChangeSkyBox();
    }

    public void OnEnable()
    {
        // OnDisable unregisters new delegates built from the same methods on the same target;
        // delegates like that compare equal, so the same handlers are removed.
        vp_GlobalEvent<Transform>.Register("EnemyDeath", new vp_GlobalCallback<Transform>(OnEnemyDeath));
        vp_GlobalEventReturn<string>.Register("GetEnemyInfo", new vp_GlobalCallbackReturn<string>(GetEnemyInfo));
        vp_GlobalEventReturn<int>.Register("GetCurrentLevel", new vp_GlobalCallbackReturn<int>(GetCurrentLevel));
        vp_GlobalEventReturn<int>.Register("GetTimeLeft", new vp_GlobalCallbackReturn<int>(GetTimeLeft));
        LeanTween.addListener((int)Event.PAUSE_GAME, OnGamePause);
        LeanTween.addListener((int)Event.UI_REWARD_DOUBLE_CLICK, OnDoubleClick);
        AudioSourcesVolume();
        RegisterEvent();
        TriggerNeedEvents();
    }

    public void OnDisable()
    {
        vp_GlobalEvent<Transform>.Unregister("EnemyDeath", new vp_GlobalCallback<Transform>(OnEnemyDeath));
        vp_GlobalEventReturn<string>.Unregister("GetEnemyInfo", new vp_GlobalCallbackReturn<string>(GetEnemyInfo));
        vp_GlobalEventReturn<int>.Unregister("GetCurrentLevel", new vp_GlobalCallbackReturn<int>(GetCurrentLevel));
        vp_GlobalEventReturn<int>.Unregister("GetTimeLeft", new vp_GlobalCallbackReturn<int>(GetTimeLeft));
        LeanTween.removeListener((int)Event.PAUSE_GAME, OnGamePause);
        LeanTween.removeListener((int)Event.UI_REWARD_DOUBLE_CLICK, OnDoubleClick);
        // Clears the pause flag so that time is not left paused once this controller is disabled.
        vp_TimeUtility.Paused = false;
        // Passes the negated round reward to UseMoney. The reward is zero until OnFinishStep sets
        // it, and it includes any doubling from the rewarded video.
        ArchiveData.GetInstance().UseMoney(-reward);
        UnRegisterEvent();
    }
    public void RegisterEvent()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("ON_VOLUME_CHANGED", AudioSourcesVolume);
    }

    public void TriggerNeedEvents()
    {
        // Sends the saved sensitivity once on enable, so that listeners start with the stored
        // value.
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<float>("ON_SENSITIVITY_VALUE_CHANGED_EVENT", ArchiveData.GetInstance().GetSensivityValue());
    }
    void AudioSourcesVolume()
    {
        audioSource.volume = AudioManager.instance.GetSourcesVolume();
    }
    public void UnRegisterEvent()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("ON_VOLUME_CHANGED", AudioSourcesVolume);
    }

    // Use this for initialization
    void Start()
    {
        if (m_Player == null)
        {
            m_Player = GameObject.FindGameObjectWithTag("Player").GetComponent<vp_PlayerEventHandler>();
        }

        if (enemiesObjects.Length == 0)
        {
            Debug.LogError("Dont have Emeny object to spwan!");
        }
        // When no spawn points are assigned in the inspector, every object tagged "spwan" is used
        // instead.
        if (enemiesSpwanPosition.Count == 0)
        {
            GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("spwan");
            for (int i = 0; i < spawnPoints.Length; i++)
            {
                enemiesSpwanPosition.Add(spawnPoints[i].transform);
            }
        }
        // Every spawn point starts at zero. The list must not hold the same Transform twice,
        // because Dictionary.Add throws on a duplicate key.
        spawnCountAtPoint = new Dictionary<Transform, int>();
        foreach (Transform t in enemiesSpwanPosition)
        {
            spawnCountAtPoint.Add(t, 0);
        }
        SetGameStatu(GameStatu.INIT);
        enemyDeathCounter = enemyGenerated = 0;
        level = GameConst.GetInstance().currentMapLevel;
        string mapName = GameConst.GetInstance().currentMapName;
        PlayFabManager.instance.TriggerCustomEvent(Analytics.startPlayMapEvent + mapName + "_" + level);

        LoadingOnces.Instance.currentLevel = level;
        Debug.Log(LoadingOnces.Instance.currentLevel);
        // EnemiesCount
        int levelEnemyStartCount = GameConst.GetInstance().enemyStartCount;
        int levelEnemyMaxCount = GameConst.GetInstance().enemyMaxCount;
        // Level 1 uses the start count, and level n gets the start count plus n. For example, a
        // start count of 3 gives 3 + 4 + 1 = 8 at level 5, before the cap below.
        enemiesCount = level == 1 ? levelEnemyStartCount : levelEnemyStartCount + (level - 1) + 1;

        if (enemiesCount > levelEnemyMaxCount)
        {
            enemiesCount = levelEnemyMaxCount;
        }
        // Uses integer division: each full ten levels adds 8 and each level past the last ten adds
        // 2. For example, level 23 gives 8 * 2 + 3 * 2 = 22, and level 1 gives 2.
        enemyHealth = 8 * (level / 10) + (level % 10) * 2;
        timeLeft = totalGameTime;
        SetGameStatu(GameStatu.INGAME);

        if (audioSource && ac_Start) audioSource.PlayOneShot(ac_Start);

        // Below level 10, at most two enemies are alive at once, and the round total is capped at
        // 8 even when the level maximum is higher.
        if (level < 10)
        {
            eachPerEnemy = 2;
            enemiesCount = enemiesCount > 8 ? 8 : enemiesCount;
        }

        // The first wave comes two seconds after the start. Until then enemyGenerated is 0, so
        // CheckGameStatu cannot report success unless enemiesCount is 0.
        StartCoroutine(DelayTimeCallBack(2f, SpawnEnemy)); // 游戏开始2s之后开始生成敌人
    }
    // Update is called once per frame
    void Update()
    {
        // Both steps run only while the status is INGAME. Pausing therefore stops the countdown,
        // and once either end status is set the round is not checked again, so OnFinish starts
        // only once.
        if (curStatu == GameStatu.INGAME)
        {
            CheckGameStatu();
            GameTimeCounter();
        }
    }
    void ChangeSkyBox()
    {
        List<Material> list = ResourceManager.GetInstance().SkyBoxList;
        // Picks one skybox at random; an empty list leaves the current skybox in place.
        if (list.Count > 0)
        {
            RenderSettings.skybox = list[UnityEngine.Random.Range(0, list.Count)];
        }
    }

    protected void OnDoubleClick(LTEvent evt)
    {
        PlayFabManager.instance.TriggerCustomEvent(Analytics.watchRewardVideoAds + "_Settlement");
        // The video is shown only when one is loaded; otherwise the click only sends the analytics
        // event.
        if (AdIronSourcesManager.instance.IsRewardVideoLoaded())
        {
            AdIronSourcesManager.instance.ShowRewardVideo(OnVedioComplete);
        }
    }
    protected void OnVedioComplete(bool complete)
    {
        if (complete)
        {
            ArchiveData.GetInstance().SetPlayerTryWeaponName("Coin");
            PlayFabManager.instance.TriggerCustomEvent(Analytics.watchVideoAdsSuccess + "_Settlement");
            // Doubles the reward that OnFinishStep already set and sends the new amount to the
            // finish panel.
            reward *= 2;
            if (rt_Finish)
            {
                rt_Finish.GetComponent<UIFinish>().isDoubleReward = true;
                rt_Finish.GetComponent<UIFinish>().SetReward(reward);
            }
        }
    }




    #region 外部获取方法
    private string GetEnemyInfo()
    {
        // Shows enemies still to kill over the round total; for example, 3 kills out of 8 gives
        // "5/8".
        return (enemiesCount - enemyDeathCounter) + "/" + enemiesCount;
    }
    public int GetLivePeople()
    {
        return (enemiesCount - enemyDeathCounter);
    }
    void OnEnemyDeath(Transform t)
    {
        // After each death, a new wave spawns when fewer than eachPerEnemy enemies remain alive
        // and not every enemy of the round has spawned yet.
        enemyDeathCounter++;
        LivePeople--;
        if (LivePeople < eachPerEnemy && alreadySpawnEnemyCount < enemiesCount)
        {
            SpawnEnemy();
        }

        vp_GlobalEvent<int>.Send("UpdateEnemyRemain", enemiesCount - enemyDeathCounter);
    }

    void OnGamePause(LTEvent obj)
    {
        // Each PAUSE_GAME event flips the pause state, shows the pause panel only while paused,
        // and switches the status between PAUSED and INGAME.
        vp_TimeUtility.Paused = !vp_TimeUtility.Paused;
        vp_Utility.Activate(rt_Pause.gameObject, vp_TimeUtility.Paused);
        if (vp_TimeUtility.Paused)
            SetGameStatu(GameStatu.PAUSED);
        else
            SetGameStatu(GameStatu.INGAME);
    }
    public int GetCurrentLevel()
    {
        return level;
    }

    public int GetTimeLeft()
    {
        // Clamps to zero so that callers never receive a negative time.
        return timeLeft < 0 ? 0 : timeLeft;
    }
    private int GetRemainEnemy()
    {
        return enemiesCount - enemyDeathCounter;
    }
    private int GetTotalEnemy()
    {
        return enemiesCount;
    }
    #endregion
    public int LivePeople
    {
        get
        {
            return livePeople;
        }

        set
        {
            livePeople = value;
        }
    }

    private void SpawnEnemy()
    {
        int threshold = 1;
        int surplus = enemiesCount - alreadySpawnEnemyCount;
        int spaceCount = eachPerEnemy - livePeople;
        // When at least eachPerEnemy enemies are left to spawn, all free slots are filled.
        // Otherwise the count is the smaller of the free slots and the enemies left, and negatives
        // become 0. For example, with 3 per wave, 1 alive and 1 left to spawn: 1 / 3 is 0, there
        // are 2 free slots, so 1 enemy spawns.
        int spawnCount = surplus / eachPerEnemy >= 1 ? spaceCount : (surplus > 0 ? (spaceCount >= surplus ? surplus : spaceCount) : 0);
        spawnCount = spawnCount > 0 ? spawnCount : 0;
        for (int i = 0; i < spawnCount; i++)
        {
            int index = UnityEngine.Random.Range(0, enemiesSpwanPosition.Count); // 生成随机数
            Transform pos = null; // 定义空位置
            int counter = 0; // 计数器
            // 获取合格的位置
            while (counter < 1000)
            {

                // Starts at a random point and walks the list in a circle, taking the first point
                // used fewer than threshold times. After each full lap with no match the threshold
                // rises by one, so the least-used points are always chosen first.
                if (spawnCountAtPoint[enemiesSpwanPosition[index]] < threshold)
                {
                    pos = enemiesSpwanPosition[index];
                    break;
                }
                counter++;
                index++;
                if (index >= enemiesSpwanPosition.Count)
                {
                    index -= enemiesSpwanPosition.Count;
                }
                if (counter % enemiesSpwanPosition.Count == 0)
                {
                    threshold++; // 所有位置都遍历过了，提高门槛
                }

            }
            int eIndex = UnityEngine.Random.Range(0, enemiesObjects.Length);
            GameObject eObj = Instantiate(enemiesObjects[eIndex]);
            eObj.transform.position = pos.position;
            eObj.GetComponent<NavMeshAgent>().enabled = true;
            eObj.GetComponent<Health>().SetHP(enemyHealth);
            // About half the enemies are switched to wandering while idle; the rest keep their
            // default idle behaviour.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                eObj.SendMessage("SetIdleBehavioueType", IdleBehaviour.Wander);
            }
            enemyGenerated++;
            // Counting the use here makes the next spawns prefer other points.
            spawnCountAtPoint[pos]++;
        }
        // Updated once after the loop, so every spawn in this wave was sized from the same
        // livePeople value.
        LivePeople += spawnCount;
        alreadySpawnEnemyCount += spawnCount;
    }


    private void GameTimeCounter()
    {
        if (timeLeft > 0)
        {
            // At most one second is taken off per frame. Subtracting 1 instead of resetting keeps
            // the leftover fraction.
            gameTimeTicket += Time.deltaTime;
            if (gameTimeTicket >= 1f)
            {
                timeLeft--;
                gameTimeTicket --;
            }
        }
        else
        {
            print("Time OUT!");
            // At zero seconds the round fails. The FAILD status stops Update from calling this
            // again.
            SetGameStatu(GameStatu.FAILD);
            OnFinish(false);
        }
    }

    // 检查游戏结束状态
    private void CheckGameStatu()
    {
        // Success requires every enemy of the round to have been spawned and every spawned enemy
        // to be dead.
        if (enemyDeathCounter >= enemyGenerated && enemyGenerated >= enemiesCount)
        {
            print("Success!");
            SetGameStatu(GameStatu.SUCCESS);
            OnFinish(true);
        }
        else if (m_Player.Dead.Active)
        {
            // The player died: the round fails, and the status change stops further checks.
            OnFinish(false);
            SetGameStatu(GameStatu.FAILD);
        }
    }

    private void GameEndAdsDeal()
    {
        LoadingOnces.Instance.playTimes++;
    }

    private void RateUsDeal()
    {
        if (LoadingOnces.Instance.playTimes % 4 == 0 && ArchiveData.GetInstance().GetIsRateUsFiveStars() == 0 && !LoadingOnces.Instance.isRatedUsBad)
        {
            StartCoroutine(ShowRateDelay(2f));
        }
    }

    IEnumerator ShowRateDelay(float time)
    {
        yield return new WaitForSeconds(time);
        RateUsManager.ShowRateUs(true);
    }


    void OnFinish(bool success)
    {
        StartCoroutine(OnFinishStep(success));
    }

    IEnumerator OnFinishStep(bool success)
    {
        // The finish panel and the results wait two seconds after the round ends.
        yield return new WaitForSeconds(2f);
        //UI and score update.

        vp_GlobalEvent.Send("GameOver");
        vp_Utility.Activate(rt_Finish.gameObject, true);
        vp_Utility.Activate(rt_Pause.gameObject, false);
        vp_Utility.Activate(rt_Controllers.gameObject, false);
        // Passes the elapsed seconds; for example, 90 total seconds with 35 left gives 55.
        rt_Finish.GetComponent<UIFinish>().SetGameEndValue(success, totalGameTime - timeLeft);
        string mapName = GameConst.GetInstance().currentMapName;
        // Reads the saved map level, which has not yet been updated by the success branch below.
        PlayFabManager.instance.TriggerCustomEvent(Analytics.endPlayMapEvent + mapName + "_" + ArchiveData.GetInstance().GetMapLevel(mapName));
        if (success)
        {
            int level = GameConst.GetInstance().currentMapLevel + 1;
            // Moves to the next level, never past the last level of the map.
            GameConst.GetInstance().currentMapLevel = level > GameConfig.eachMapLevelCount ? GameConfig.eachMapLevelCount : level;

            // Only a level above the saved one is stored, so replaying an earlier level never
            // lowers progress.
            if (GameConst.GetInstance().currentMapLevel > ArchiveData.GetInstance().GetMapLevel(GameConst.GetInstance().currentMapName))
            { //仅记录最大地图等级
                ArchiveData.GetInstance().SetMapLevel(GameConst.GetInstance().currentMapName, GameConst.GetInstance().currentMapLevel);
            }
            if (ac_Success && audioSource) audioSource.PlayOneShot(ac_Success);
        }
        else if (ac_Failed && audioSource)
        {
            audioSource.PlayOneShot(ac_Failed);
        }

        // The reward replaces any earlier value; for example, 5 kills at 300 each gives 1500.
        reward = enemyDeathCounter * rewardPerEnemy;
        rt_Finish.GetComponent<UIFinish>().SetReward(reward);

        // playTimes is increased before RateUsDeal checks it, so the rating prompt can appear
        // after every fourth finished round.
        GameEndAdsDeal();
        RateUsDeal();
    }

    void SetGameStatu(GameStatu s)
    {
        // Assigns only when the status changes.
        if (curStatu != s)
        {
            curStatu = s;
        }
    }
    IEnumerator DelayTimeCallBack(float time, System.Action callBack)
    {
        yield return new WaitForSeconds(time);
        callBack();
    }
}
