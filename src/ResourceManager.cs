/*
 * Lazily created plain class that loads assets from Resources by path. These include audio clips,
 * UI sprites and prefabs, enemy and particle prefabs, leaderboard, head and country icons,
 * skyboxes and window prefabs. The hit-ground particles, the country code list and the skybox list
 * are cached after the first load; every other getter calls Resources again. Sprites are stored as
 * assets carrying a SpriteRenderer, so loaders read the renderer's sprite. A missing path makes
 * Resources return null, and the calls that then read .sprite or GetComponent throw.
 * LoadWeaponMessageThings parses a JSON text asset with LitJson and passes each weapon entry to
 * GameConst.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager {

    static ResourceManager urmIst = null;

    public string localUIPath = "UIInterface/";

    GameObject hitGroundParticle;
    GameObject hitGroundParticleShotGun;

    List<string> _countryCodeList;

    public static ResourceManager GetInstance()
    {
        if (urmIst == null)
        {
            urmIst = new ResourceManager();
        }

        return urmIst;
    }

    public List<AudioClip> GetAllAudioClip()
    {
        // Builds a new list on every call; AudioManager calls this once while loading.
        return new List<AudioClip>(Resources.LoadAll<AudioClip>("Music/"));
    }

    public Sprite GetMapAndShopBtnSprite(bool isSelected)
    {
        string path = localUIPath + "MenuPlaneThings/" + (isSelected ? "ShopSelected" : "ShopNormal");
        // Example: true gives "UIInterface/MenuPlaneThings/ShopSelected".
        return Resources.Load<GameObject>(path).GetComponent<SpriteRenderer>().sprite;
    }

    /// <summary>
    /// 获得GameObject
    /// </summary>
    public GameObject[] GetEnemyObjects()
    {
        string path = "Game/Enemy/";
        return  Resources.LoadAll<GameObject>(path);
    }

    public GameObject GetParticleBlood()
    {
        return Resources.Load<GameObject>("Game/Particle/BloodFX");
    }


    public GameObject HitGroundParticle
    {
        get
        {
            // Loaded on first access and reused after that. If nothing is found the field stays
            // null, so the load is tried again next time.
            if (hitGroundParticle == null)
            {
                hitGroundParticle = Resources.Load<GameObject>("Game/Particle/BulletHitGround");

            }
            return hitGroundParticle;
        }
    }

    public GameObject HitGroundParticle_ShotGun
    {
        get
        {
            if (hitGroundParticleShotGun == null)
            {
                hitGroundParticleShotGun = Resources.Load<GameObject>("Game/Particle/BulletHitGround_ShotGun");
            }
            return hitGroundParticleShotGun;
        }
    }

    /// <summary>
    /// 获关卡toggle图片
    /// </summary>
    public GameObject GetMapLevelToggle()
    {
        return Resources.Load<GameObject>("UIInterface/Toggle_Map");
    }

    public GameObject GetPickUpWeaponItem(string itemName)
    {
        return Resources.Load<GameObject>("Game/PickUpWeapons/" + itemName);
    }

    public GameObject GetTips()
    {
        return Resources.Load<GameObject>("UIInterface/Common/Tips");
    }

    public void LoadWeaponMessageThings()
    {
        TextAsset descriptionAsset = Resources.Load("WeaponDescription/WeaponDescription") as TextAsset;
        // Expects a root object whose "weapons" array holds objects with all six keys read below.
        JsonData jd = JsonMapper.ToObject<JsonData>(descriptionAsset.text);
        JsonData weapons = jd["weapons"];
        foreach (JsonData js in weapons)
        {
            WeaponMessage message = new WeaponMessage();
            message.weaponName = js["weaponName"].ToString();
            message.chinese_Des = js["chinese_Des"].ToString();
            message.english_Des = js["english_Des"].ToString();
            message.chinese_Des_Tra = js["chinese_Des_Tra"].ToString();
            message.japanese_Des = js["japanese_Des"].ToString();
            message.portuguese_Des = js["portuguese_Des"].ToString();

            Debug.Log(message.weaponName);

            // Each parsed entry is registered with GameConst.
            GameConst.GetInstance().AddWeaponMessageDeci(message);
        }
    }

    public Sprite GetLeaderBoardRankIMg(int rank)
    {
        // Clamps rank to 1..3: 0 gives Rank1, 5 gives Rank3, 2 gives "LeaderBoard/Rank/Rank2".
        rank = rank < 1 ? 1 : rank > 3 ? 3 : rank;
        return Resources.Load<SpriteRenderer>("LeaderBoard/Rank/Rank" + rank).sprite;
    }

    public Sprite GetLeaderBoardTitleImg(bool isHeadShot)
    {
        return Resources.Load<SpriteRenderer>("LeaderBoard/LeaderBoardTitleImg/" + (isHeadShot == true ? "HeadShot" : "Kill")).sprite;
    }

    public Sprite GetHeadSprite(int headindex)
    {
        // Example: headindex 3 gives "HeadSprite/HeadSprites/HeadSprite3"; zero or negative gives
        // "HeadSprite/UnKnown/Unknown".
        return Resources.Load<SpriteRenderer>("HeadSprite/"+(headindex>0? "HeadSprites/HeadSprite"+ headindex: "UnKnown/Unknown")).sprite;
    }

    public List<string> GetCountryCodeList()
    {
        // Rebuilt when null or empty, so an empty icon folder is searched again on every call.
        // Duplicate names are added once.
        if (_countryCodeList == null || _countryCodeList.Count < 1)
        {
            _countryCodeList = new List<string>();
            List<SpriteRenderer> ss = new List<SpriteRenderer>(Resources.LoadAll<SpriteRenderer>("CountryCodeIcon/"));

            foreach(SpriteRenderer s in ss)
            {
                if (!_countryCodeList.Contains(s.name))
                {
                    _countryCodeList.Add(s.name);
                }
            }
        }

        return _countryCodeList;
    }

    public Sprite GetPlayerCountryImg(string countryCode)
    {
        return Resources.Load<SpriteRenderer>("CountryCodeIcon/" + countryCode).sprite;
    }

    public List<Sprite> GetHeadSprites()
    {
        List<SpriteRenderer>  srs = new List<SpriteRenderer>(Resources.LoadAll<SpriteRenderer>("HeadSprite/HeadSprites/"));

        srs.Sort((SpriteRenderer v1, SpriteRenderer v2) =>
        {
            // Names are compared as text, so "HeadSprite10" sorts before "HeadSprite2".
            return v1.name.CompareTo(v2.name);
        });

        List<Sprite> sprites = new List<Sprite>();
        foreach(SpriteRenderer s in srs)
        {
            sprites.Add(s.sprite);
        }

        return sprites;
    }
    List<Material> skyBoxList;

    public List<Material> SkyBoxList
    {
        get
        {
            if (skyBoxList == null)
            {
                // Loaded once and the same list is returned each time, so callers that change it
                // change the cache.
                skyBoxList = new List<Material>(Resources.LoadAll<Material>("Game/Sky"));
            }
            return skyBoxList;
        }
    }

    public GameObject GetWindowPrefab(UIType type)
    {
        // The path comes from UIResourceDefines; Resources.Load returns null if nothing is there.
        string path = UIResourceDefines.GetUIPrefabPath(type);
        return Resources.Load<GameObject>(path);
    }

    public GameObject GetUIWindowPanelPrefab()
    {
        return Resources.Load<GameObject>("UIInterface/Common/UIWindowPanel");
    }
}
