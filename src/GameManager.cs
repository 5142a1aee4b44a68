/*
 * Runs the game scene. Awake takes the SpawnPool, LookPad, Player and WalkController objects by
 * name, so each must exist in the scene, and it hooks the look pad's touch and move callbacks.
 * While enabled, it listens for ON_PICK_UP_WEAPON_ITEM, which PickUpWeaponItem raises;
 * PickUpWeapon then gives and equips the weapon and returns the item to the pool. Bullets,
 * grenades and pickup items all come from the same SpawnPool, so CreateShootBullet and
 * CreatePickUpWeaponItem reset the pose of each spawned object. Other scripts reach it through the
 * static Instance, which they also use to open and close the weapon selection panel.
 */
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// 游戏场景主管理器
/// </summary>
public class GameManager : MonoBehaviour, EventListener
{

    private SpawnPool _spawnPool;

    #region 玩家参数
    [HideInInspector]
    public ETCTouchPad _etcTouchPad; //开枪控制

    [HideInInspector]
    public vp_FPInputMobile _vp_player;

    [HideInInspector]
    public ETCJoystick _joystick;//第一视角角度控制器

    public vp_WeaponHandler _weaponHandle;

    private vp_PlayerInventory _vpPlayerInv;

    /// <summary>
    /// Set in Awake to the latest GameManager; BtnPressEvent and WeaponChooseInGame call through
    /// it.
    /// </summary>
    public static GameManager Instance = null;

    private bool _isPointDown;
    private bool _isCanFire;
    private float _weaponFireSleep;
    private float _realFireSleep;

    #endregion

    #region 武器选择
    public bool isShowWeaponChoosePlane = false;

    public WeaponChooseInGame weaponChooseInGame;
    public ShopPlane _shopPlane;//购买


    #endregion

    #region   V & S散弹枪开火特效

    public GameObject m79FirePosition;//M79 发射位置

    #endregion


    #region 新手引导

    [HideInInspector]
    public int killEnemyNum = 0;//击杀敌人数目

    [HideInInspector]
    public int headShotNum = 0;//爆头数目

    public vp_ItemType type;
    #endregion

    private void Awake()
    {
        Instance = this;
        // The weapon taken on trial from the result screen is carried in this match.
        WeaponManager.Instance.SetTryWeaponName(ArchiveData.GetInstance().GetPlayerTryWeaponName());
        _spawnPool = GameObject.Find("SpawnPool").GetComponent<SpawnPool>();
        _etcTouchPad = GameObject.Find("LookPad").GetComponent<ETCTouchPad>();
        _vp_player = GameObject.Find("Player").GetComponent<vp_FPInputMobile>();
        _weaponHandle = _vp_player.gameObject.GetComponent<vp_WeaponHandler>();
        _joystick = GameObject.Find("WalkController").GetComponent<ETCJoystick>();
        _vpPlayerInv = _weaponHandle.gameObject.GetComponent<vp_PlayerInventory>();

        _etcTouchPad.OnPointerDownCallBack += OnTouchStart;
        _etcTouchPad.OnPointerUpCallBack += OnTouchEnd;
        // Leaving the pad is handled like a release and clears the press and fire flags.
        _etcTouchPad.OnPointerExitCallBack += OnTouchEnd;

        _etcTouchPad.onMoveStart.AddListener(OnMoveStart);
        _etcTouchPad.onMove.AddListener(OnMove);
        _etcTouchPad.onMoveEnd.AddListener(OnMoveEnd);
    }

    void Start()
    {
        Debug.LogWarning("ETCInput :  LookPad  exist");
        ETCInput.SetControlSwipeOut("LookPad", true);
        ETCInput.SetControlSwipeOut("Attack", true); ;

        AudioManager.instance.StopPlayGameingMusic();
    }

    private void OnEnable()
    {
        weaponChooseInGame.gameObject.SetActive(false);
        AudioManager.instance.StopPlayGameingMusic();
        RegisterEvent();
    }

    private void OnDisable()
    {
        // Clears the shared game-end flag on disable, so a later enable does not start with it
        // set.
        GameConst.GetInstance().isGameEnd = false;
        UnRegisterEvent();
    }
    public void OnClickBuyBtn()
    {
        // Setting the time scale to 0 freezes time-scaled updates while the shop is shown.
        Time.timeScale = 0;
        _shopPlane.gameObject.SetActive(true);
    }

    public void RegisterEvent()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<GameObject, string, int>("ON_PICK_UP_WEAPON_ITEM", PickUpWeapon);
    }

    public void UnRegisterEvent()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<GameObject, string, int>("ON_PICK_UP_WEAPON_ITEM", PickUpWeapon);
    }

    /// <summary>
    /// 切换武器
    /// </summary>
    public void ShowWeaponChooseInGame(bool isShow)
    {
        isShowWeaponChoosePlane = isShow;
        weaponChooseInGame.gameObject.SetActive(isShow);

        // The list is rebuilt even when hiding, so owned and grenade state stay current.
        weaponChooseInGame.UpdateWeaponListInfos();
    }

    public GameObject CreateShootBullet(Transform bullet, Vector3 position, Quaternion rotation, float damage)
    {
        // The pool may hand back a despawned instance, so position, rotation and bullet state are
        // set on every spawn.
        GameObject obj = SpawnPool_Spawn(bullet);

        obj.transform.position = position;
        obj.transform.rotation = rotation;

        AS_Bullet AS_Bullet_ = obj.GetComponent<AS_Bullet>();
        if (AS_Bullet_ != null)
        {
            // Order matters: old state is cleared before AS_Awake takes the damage, and AS_Start
            // runs last, once the source and firing position are set.
            AS_Bullet_.Clear();
            AS_Bullet_.AS_Awake(damage);
            AS_Bullet_.SetSource(bullet);
            // Without an M79 fire point, the bullet's spawn position is used as its origin.
            AS_Bullet_.firePosition = m79FirePosition == null ? position : m79FirePosition.transform.position;
            AS_Bullet_.AS_Start();
        }

        vp_Grenade vp_Grenade_ = obj.GetComponent<vp_Grenade>();
        if (vp_Grenade_ != null)
        {
            // Each thrown grenade takes one from the saved count, which WeaponChooseInGame reads
            // to decide whether grenades appear as owned.
            int grenadeNum = ArchiveData.GetInstance().GetGrenadeNum();
            grenadeNum--;
            ArchiveData.GetInstance().SetGrenadeNum(grenadeNum);
            vp_Grenade_.AddFoeceToGrenade();
            // Stops the player's Attack activity, passing 2 seconds, after the throw.
            _vp_player.FPPlayer.Attack.Stop(2f);
        }
        return obj;
    }

    public void AddWeaponUnits(WeaponItem wi, int num)
    {
        _vp_player.GetComponent<vp_PlayerInventory>().TryGiveUnits(wi._bulletType as vp_UnitType, num);
    }

    /// <summary>
    /// SpawnPool 缓存池子相关
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public GameObject SpawnPool_Spawn(Transform obj)
    {
        return _spawnPool.Spawn(obj).gameObject;
    }

    public void SpawnPool_DesSPawn(Transform tran)
    {
        _spawnPool.Despawn(tran);
    }

    //人死了  就不要再让其生成武器item了
    public void CreatePickUpWeaponItem(Vector3 vc, string weaponName)
    {
        // No pickup is spawned once the live count drops below 1; when there is no GameController,
        // spawning goes ahead.
        if(GameController.instance && GameController.instance.GetLivePeople() < 1)
        {
            return;
        }

        GameObject go = SpawnPool_Spawn(ResourceManager.GetInstance().GetPickUpWeaponItem(weaponName).transform);

        go.transform.localScale = Vector3.one;
        // Example: a drop at y = 2 places the item at y = 2.7.
        go.transform.position = vc + new Vector3(0, 0.7f, 0f);
        go.transform.rotation = Quaternion.identity;
    }

    private void PickUpWeapon(GameObject obj, string weaponName, int weaponIndex)
    {
        // The item is given and equipped only if weaponIndex is inside WeaponManager's list; the
        // pickup is despawned in either case.
        if (WeaponManager.Instance && WeaponManager.Instance.weapons.Count > weaponIndex)
        {
            _weaponHandle.m_PlayerHandle.AddItem.Try(new object[]
            {
                WeaponManager.Instance.weapons[weaponIndex].type,
                1
            });
            _weaponHandle.m_PlayerHandle.SetWeaponByName.Try(weaponName);
        }
        SpawnPool_DesSPawn(obj.transform);
    }

    public void OnDestroy()
    {
    }


    #region 触屏控制开枪函数
    public void OnTouchStart(PointerEventData eventData)
    {

    }

    public void OnTouchEnd(PointerEventData eventData)
    {
        // Both flags are cleared on release, on exit and on any look-pad move.
        _isPointDown = false;
        _isCanFire = false;
    }

    public void OnMoveStart()
    {

    }

    public void OnMove(Vector2 ve)
    {
        _isPointDown = false;
        _isCanFire = false;
    }

    public void OnMoveEnd()
    {

    }
    #endregion

    // Update is called once per frame
    void Update()
    {
    }
}
