/*
 * Lazily created plain class, not a component, that loads scenes by fixed names. It loads Menu,
 * Start or the active scene synchronously, loads Game asynchronously, and quits the app. LoadScene
 * is an iterator, so a MonoBehaviour must run it with StartCoroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScenesManager
{
    static LoadingScenesManager instance;
    public static LoadingScenesManager GetInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new LoadingScenesManager();
            }

            return instance;
        }
        private set { }
    }

    public string s_MenuScene = "Menu";
    public string s_LoadingScene = "Loading";
    public string s_StartScene = "Start";

    public void LoadGameScene()
    {
        // Uses the literal "Menu" rather than s_MenuScene.
        SceneManager.LoadScene("Menu");
    }

    AsyncOperation newao;

    public IEnumerator LoadScene()
    {
        newao = SceneManager.LoadSceneAsync("Game");
        // The scene is held back from activation. Unity keeps such a load at 0.9 progress without
        // finishing, so the wait ends at 0.9 and then lets the scene activate.
        newao.allowSceneActivation = false;
        while (newao.progress < 0.9f)
        {
            yield return null;
        }
        newao.allowSceneActivation = true;
    }

    public void LoadStartScene()
    {
        SceneManager.LoadScene("Start");
    }

    public void ReloadNowScene()
    {
        // Reloads by name, so the active scene restarts from its saved state.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// 新的加载菜单场景
    /// </summary>
    /// <param name="evt"></param>
    public void OnGameMainMenu(LTEvent evt)
    {
        // Records s_MenuScene as the current scene name, then loads the "Start" scene.
        GameValue.s_CurrentSceneName = s_MenuScene;

        bool isPlayEffect = true;

        if (evt.data != null)
        {
            bool.TryParse(evt.data.ToString(), out isPlayEffect);
        }

        LoadStartScene();
    }

    System.Action asyncLoadCompleteCallBack;

    public void QuitGame()
    {
        Application.Quit();
    }
}
