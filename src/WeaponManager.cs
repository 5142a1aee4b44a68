/*
 * Keeps weapon ownership in PlayerPrefs under "weapon" as a string of '1' and '0' flags, one per
 * entry in weapons. The first instance persists across scenes. It loads the string in Start
 * through InitWeapon and writes it back in OnDisable or whenever Save2File is called, optionally
 * uploading a cloud save. It also stores a trial weapon name and, when GameConfig.isDebuged is
 * set, a Tab shortcut that gives the player weapons[5].
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponManager : MonoBehaviour
{
    public static WeaponManager Instance = null;

    public List<WeaponItem> weapons;

    public string tryWeaponName = string.Empty;
    /// <summary>
    /// When true, InitWeapon overwrites the saved string with the default before reading it, so
    /// stored ownership is reset on each start.
    /// </summary>
    public bool isClearWeapon = true;

    public void Awake()
    {
        // Only the first instance is kept across scenes. Later ones are destroyed.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public string TryWeaponName()
    {
        return tryWeaponName;
    }

    public void SetTryWeaponName(string name)
    {
        tryWeaponName = name;
    }

    public void Start()
    {
        InitWeapon();
    }

    public void OnDisable()
    {
        Save2File();
    }

    public string WeaponString()
    {
        var result = string.Empty;

        for (var i = 0; i < weapons.Count; i++)
        {
            // One character per weapon in list order, e.g. three weapons with the first two owned
            // give "110".
            result += weapons[i].owned ? "1" : "0";
        }

        return result;
    }

    void InitWeaponSavedString()
    {
        // Starting at index 2 leaves the first two entries' owned flags untouched.
        for (var i = 2; i < weapons.Count; i++)
        {
            weapons[i].owned = false;
        }
    }

    public void Save2File(bool isUpload = false)
    {
        PlayerPrefs.SetString("weapon", WeaponString());
        if (isUpload)
        {//保存存档的到PlayFab
            GamePlayData.SaveCloudData();
        }
    }

    void ClearWeapon()
    {
        var result = string.Empty;
        // "11" plus Count−1 zeros gives Count+1 characters, e.g. Count 4 gives "11000"; InitWeapon
        // reads only the first Count.
        result += "11";
        for (var i = 1; i < weapons.Count; i++)
        {
            result += "0";
        }

        PlayerPrefs.SetString("weapon", result);

        Debug.LogError("clear\t" + PlayerPrefs.GetString("weapon"));
    }

    public void InitWeapon()
    {
        if (isClearWeapon)
            ClearWeapon();
        var weaponString = PlayerPrefs.GetString("weapon", string.Empty);
        Debug.Log("InitWeapon\t" + PlayerPrefs.GetString("weapon"));

        // An empty string means nothing was saved: entries from index 2 are cleared and the result
        // is written out.
        if (weaponString == string.Empty)
        {
            InitWeaponSavedString();
            Save2File();
        }
        else
        {
            for (var i = 0; i < weapons.Count; i++)
            {
                if (i < weaponString.Length)
                {
                    // Any character other than '0' means owned, and positions past the string's
                    // end are unowned, e.g. "10" with four weapons gives true, false, false,
                    // false.
                    weapons[i].owned = weaponString[i] == '0' ? false : true;
                }
                else
                {
                    weapons[i].owned = false;
                }
            }

            // The first two entries are forced owned whatever the saved string says.
            weapons[0].owned = true; //复仇者
            weapons[1].owned = true; //手雷
        }
    }

    void Update()
    {
        // Needs a GameObject named "Player" with vp_WeaponHandler and vp_PlayerInventory, and at
        // least six weapons; it adds one weapons[5] item through both the player handle and the
        // inventory.
        if (GameConfig.isDebuged)
        {
            if (Input.GetKeyDown(KeyCode.Tab))
            {
                var weaponHandler = GameObject.Find("Player").GetComponent<vp_WeaponHandler>();
                var fpInventory = weaponHandler.gameObject.GetComponent<vp_PlayerInventory>();
                Debug.Log("tab" + "\tUnitNum \t" + weaponHandler.m_PlayerHandle.CurrentWeaponClipCount.Get());
                weaponHandler.m_PlayerHandle.AddItem.Try(new object[]
                {
                        weapons[5].type,
                        1
                });
                fpInventory.TryGiveItem(weapons[5].type, 1);
            }
        }
    }
}
