/*
 * A lazily created plain-class singleton that builds each window once and caches it by type. A
 * window prefab is instantiated and placed inside a fresh panel prefab, and the two are linked
 * both ways.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIWindowManager
{
    static UIWindowManager instance = null;

    Dictionary<UIType, UIBaseWindow> allWindowDic;


    public static UIWindowManager GetInstance()
    {
        if (instance == null)
        {
            instance = new UIWindowManager();
            instance.allWindowDic = new Dictionary<UIType, UIBaseWindow>();
        }       
        return instance;
    }

    public UIBaseWindow GetWindow(UIType uiType)
    {
        // The null test catches cached windows whose objects were destroyed, since Unity objects
        // compare equal to null afterwards. Such entries are removed and rebuilt.
        if (allWindowDic.ContainsKey(uiType) && allWindowDic[uiType] != null)
        {
            return allWindowDic[uiType];
        }
        allWindowDic.Remove(uiType);

        GameObject go = Object.Instantiate(ResourceManager.GetInstance().GetWindowPrefab(uiType));
        go.name = uiType.ToString();
        UIBaseWindow window = go.GetComponent<UIBaseWindow>();

        GameObject panelGo = Object.Instantiate(ResourceManager.GetInstance().GetUIWindowPanelPrefab());
        panelGo.name = uiType.ToString() + "Panel";
        // Passing worldPositionStays as false keeps the window's local layout relative to the
        // panel.
        window.transform.SetParent(panelGo.transform,false);        
        panelGo.GetComponent<UIWindowPanel>().Init(window);
        window.InitUI(uiType, panelGo.GetComponent<UIWindowPanel>());

        allWindowDic.Add(uiType, window);
        return allWindowDic[uiType];
    }
}
