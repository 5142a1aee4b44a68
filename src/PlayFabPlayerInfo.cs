/*
 * Holds display data for one ranked player; the rank and head index default to -1 and the name to
 * Guest.
 */
using UnityEngine;

public class PlayFabPlayerInfo 
{
	public int _rank = -1;
	public string playFabId = string.Empty;
	public string countryCode = "CN";
	public string displayName = "Guest";
	public string textureUrl = string.Empty;
    public int displayHeadIndex = -1;
	public int _maxRankItemCount;
	public Sprite playerHeadSprite;
}
