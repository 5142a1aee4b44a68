using UnityEngine;
using UnityEngine.UI;

namespace TalroDor
{
	/// <summary>
	/// Hook OnClicked to a button; Application.OpenURL hands the fixed link to the platform.
	/// </summary>
	public class OpenMoreGames : MonoBehaviour {

	public OpenMoreGames () {

	}

	public void OnClicked ()
	{
		// You can set you more games url here
		Application.OpenURL("https://games.example/more");
	}
}

}
