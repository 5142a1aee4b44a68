/*
 * Bootstrap object for the first scene that survives scene loads. Awake sets the static Instance,
 * turns on logging and marks the object to persist. Start loads weapon descriptions, applies
 * GameConfig's target frame rate and picks the UI language from the system language, then asks
 * Splash to load the next scene. Most public fields are cross-scene state for other code to read
 * and write. When GameConfig.isShowFps is set, Update averages frames over fpsMeasuringDelta
 * seconds and OnGUI draws the result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

/// <summary>
///游戏加载脚本。在第一个场景里面运行
/// 游戏第一个场景里放的全局的对象，开始游戏场景加载模块等
/// </summary>
public class LoadingOnces : MonoBehaviour
{
    public static LoadingOnces Instance = null;

    public bool isLoaded = false; //是否加载完毕游戏
    public int playTimes;  // 游戏玩的次数
    public LanguageSource languageManager;

    public bool isRatedUsBad = false;
    public bool isToNextLevel = false;
    public int currentLevel;
    public GameLanguage currentGameLanguage;

    public float screenWidth;
    public float screenHeight;

    public bool isShowAdsFromSettlement = false;
    public bool isFirstAppShowHighRecommented = false;

    public bool isRetryCurrentLevel = false;

    //当前可玩的关卡数(已有的skin数量) 从0开始 
    public int alreadyPlayTimes;

    private GameMode gameMode = GameMode.GameMode_Enemy_PerUnit;
    private bool isNeedChanged = false;

    public bool systemLanguageIsEnglish = true;
    
    // 输出FPS

    private float timePassed;//自从上次计时已经过去的时间

    public float fpsMeasuringDelta = 0.5f;
    public bool isLogEnabled = true;

    private int m_FrameCount = 0;

    private float m_FPS = 0.0f;

    public bool isShowMapPlane = false;

    void Awake()
    {
        currentGameLanguage = GameLanguage.English;

        Instance = this;

        UnityEngine.Debug.unityLogger.logEnabled = isLogEnabled;

        UnityEngine.Debug.unityLogger.logEnabled = true;

        // The object is kept across scene loads. If the first scene loads again, a second copy's
        // Awake repoints Instance to itself.
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        // Weapon data is loaded before DealSystemLangugae starts the next scene, so it is ready
        // there.
        ResourceManager.GetInstance().LoadWeaponMessageThings();
        Application.targetFrameRate = GameConfig.targetFrameRate;
        DealSystemLangugae();
    }

    public void DealSystemLangugae()
    {
        // Compares SystemLanguage names with GameLanguage names. Both "Chinese" and
        // ChineseSimplified map to simplified Chinese, and any language not matched falls back to
        // English.
        if (Application.systemLanguage.ToString() == "Chinese" || Application.systemLanguage.ToString() == GameLanguage.ChineseSimplified.ToString())
        {
            currentGameLanguage = GameLanguage.ChineseSimplified;
            // The string given to LocalizationManager must match a language name in the I2
            // localization source.
            LocalizationManager.CurrentLanguage = "Chinese";
        }
        else if (Application.systemLanguage.ToString() == GameLanguage.ChineseTraditional.ToString())
        {
            LocalizationManager.CurrentLanguage = "ChineseTraditional";
            currentGameLanguage = GameLanguage.ChineseTraditional;
        }
        else if (Application.systemLanguage.ToString() == GameLanguage.Japanese.ToString())
        {
            currentGameLanguage = GameLanguage.Japanese;
            LocalizationManager.CurrentLanguage = "Japanese";
        }
        else if (Application.systemLanguage.ToString() == GameLanguage.Portuguese.ToString())
        {
            currentGameLanguage = GameLanguage.Portuguese;
            LocalizationManager.CurrentLanguage = "Portuguese";
        }
        else
        {
            LocalizationManager.CurrentLanguage = "English";
            currentGameLanguage = GameLanguage.English;
        }

        // Runs after the language is set, so the loaded scene starts with localized text.
        Splash.instance.LoadScene();
    }

    public GameMode Enum_GameMode
    {
        get { return this.gameMode; }
        set
        {
            this.gameMode = value;
        }
    }

    void Update()
    {
        if (GameConfig.isShowFps)
        {
            //FPS计算  
            m_FrameCount = m_FrameCount + 1;
            timePassed = timePassed + Time.deltaTime;
            //计算帧数 累加除以间隔时间；总帧数除以时间  
            if (timePassed > fpsMeasuringDelta)
            {
                // Average over the window, e.g. 31 frames in 0.51 s gives about 60.8. The > test
                // means each window runs a little past fpsMeasuringDelta.
                m_FPS = m_FrameCount / timePassed;
                timePassed = 0.0f;
                m_FrameCount = 0;
            }
        }
    }

    void OnGUI()
    {
        if (GameConfig.isShowFps)
        {
            GUIStyle fontStyle = new GUIStyle();
            fontStyle.normal.background = null;
            fontStyle.normal.textColor = new Color(1f, 0.5f, 0f);
            fontStyle.fontSize = 40;
            // Drawn every GUI pass at a fixed pixel rect with two decimals.
            GUI.Label(new Rect(140, 0, 200, 200), "FPS: " + m_FPS.ToString("f2"), fontStyle);
        }
    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            Debug.Log("Game Pause 一切停止");
        }
        else
        {
            // On resume, timeScale is forced back to 1, which clears any timeScale-based pause set
            // before the app lost focus.
            Time.timeScale = 1;
            Debug.Log("Game Enter 一切开始");
        }
    }

    IEnumerator WaitToChangeScreenOrientation()
    {
        yield return new WaitForSeconds(1);
        // After one second, a portrait screen is set to Portrait, then to LandscapeLeft a frame
        // later. Yielding the assigned enum value makes Unity wait one frame.
        if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
        {
            Debug.Log("Update Game Screen   " + Screen.orientation + "  screenHeight     " + screenWidth + "   screenHeight   " + screenHeight);
            yield return Screen.orientation = ScreenOrientation.Portrait;
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
    }
}
