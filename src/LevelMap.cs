/*
 * Holds one map's settings, edited in the Inspector, with defaults of 40 levels and 2 to 8
 * enemies.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LevelMap
{
    public string MapName;
    public int MapId = 1;
    public string SceneName;
    public int MapLevelCount = 40;
    public int enemyStartCount = 2;
    public int enemyMaxCount = 8;
    public Texture2D MapIcon;
    public Toggle mapButton;
    [HideInInspector]
    public int index = 0;
}
