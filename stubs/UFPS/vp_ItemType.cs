// Stand-in for UFPS's item types: ScriptableObject assets naming a weapon or a kind of ammunition.
using UnityEngine;

public class vp_ItemType : ScriptableObject
{
    public string DisplayName;
    public Texture2D Icon;
}

public class vp_UnitType : vp_ItemType
{
}
