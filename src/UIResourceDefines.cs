/*
 * Maps each window type to its prefab name under the UIInterface/ folder.
 */
using System.Collections.Generic;

public class UIResourceDefines {

    public static Dictionary<UIType, string> windowPrefabPathDic = new Dictionary<UIType, string>() {


         { UIType.StartGame,                 "StartGame"},
         { UIType.GameMenu,              "GameMenu"},
         { UIType.Loading,              "Loading"},
         { UIType.MapChoosePlane,                     "MapChoosePlane"},
        { UIType.ShopPlane,              "ShopPlane"},
        { UIType.Setting,                  "Setting"},
        { UIType.MoreGame,                  "MoreGame"},
         { UIType.LeaderBoard,                  "LeaderBoard"},
          { UIType.SelfProfile,                  "SelfProfile"},
    };

    public static string UIRelativePath = "UIInterface/";
    public static string GetUIPrefabPath(UIType uiType)
    {
        // For example, UIType.Setting gives "UIInterface/Setting". A type absent from the
        // dictionary, such as UnKnown, throws KeyNotFoundException.
        return UIRelativePath + windowPrefabPathDic[uiType];
    }
}
