/*
 * Two serializable records describe a promoted game, one for the common list and one for the
 * highly list. Each holds an icon texture, an icon file name, a display name, a package id, and
 * hidden fields for the icon's source and its display-order weight.
 */
using UnityEngine;
using System;

[Serializable]
public class CommonPromotionGameInfo {

	public Texture2D commonGameIconTexture;
	public string textureName = string.Empty;
	public string gameName;
	public string commonGamePackageId;

	[HideInInspector]
	public PromotionTextureFrom iconTexturefrom;
	[HideInInspector]
	public int showWeight;
}
[Serializable]
public class HighlyPromotionGameInfo {

	public Texture2D highlyGameIconTexture;
	public string textureName = string.Empty;
	public string gameName;
	public string highlyGamePackageId;

	[HideInInspector]
	public PromotionTextureFrom iconTexturefrom;
	[HideInInspector]
	public int showWeight;
}
