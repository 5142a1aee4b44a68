/*
 * Sets the Text component on this GameObject once, at Start. It uses the inspector string that
 * matches the current game language in LoadingOnces and falls back to English for any language not
 * listed.
 */
using UnityEngine;
using UnityEngine.UI;

public class DifferentLanguage : MonoBehaviour
{
    public string chinese;
    public string chinese_tra;
    public string japanese;
    public string english;
    private Text selfTxt;
    void Start()
    {
        ShowLanguageText();
    }
    void ShowLanguageText()
    {
        // A Text component must be on the same GameObject. The text is set only once, so it does
        // not follow a later language change.
        selfTxt = this.gameObject.GetComponent<Text>();

        switch (LoadingOnces.Instance.currentGameLanguage)
        {
            case GameLanguage.English:
                selfTxt.text = english;
                break;
            case GameLanguage.ChineseSimplified:
                selfTxt.text = chinese;
                break;
            case GameLanguage.ChineseTraditional:
                selfTxt.text = chinese_tra;
                break;
            case GameLanguage.Japanese:
                selfTxt.text = japanese;
                break;
            default:
                selfTxt.text = english;
                break;
        }
    }
    void Update()
    {
    }
}
