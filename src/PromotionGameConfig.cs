/// <summary>
/// Holds the store URL prefix that a game package id is appended to.
/// </summary>
public class PromotionGameConfig  {

	public const string gameStore = "market://details?id="; 
}
