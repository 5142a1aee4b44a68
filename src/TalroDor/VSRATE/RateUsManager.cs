using UnityEngine;

namespace TalroDor.VSRATE
{
	/// <summary>
	/// The rate-us window: shown and hidden on demand, it keeps the player's star rating where
	/// GameController's rule reads it and sends them to the store page or to an e-mail.
	/// </summary>
	public static class RateUsManager
	{
		private static GameObject _window;

		static RateUsManager()
		{
			StarsManager.onNewratingEvent += OnNewRating;
		}

		public static void ShowRateUs(bool isShow)
		{
			if (isShow && _window == null)
			{
				_window = Object.Instantiate(Resources.Load<GameObject>("RateUs/RateUsWindow"));
			}
			if (_window != null)
			{
				_window.SetActive(isShow);
			}
		}

		public static void HideRateUsWindows()
		{
			ShowRateUs(false);
		}

		public static bool RateUsIsVisible()
		{
			return _window != null && _window.activeSelf;
		}

		/// <summary>
		/// index is the zero-based star, so 4 is five stars; anything less counts as a bad rating.
		/// </summary>
		private static void OnNewRating(int index)
		{
			bool isFiveStars = index >= 4;
			ArchiveData.GetInstance().SetIsRateUsFiveStars(isFiveStars ? 1 : 0);
			LoadingOnces.Instance.isRatedUsBad = !isFiveStars;
		}

		public static void OpenRateUsURL()
		{
			Application.OpenURL(GameConfig.RateGameAndroidUrl);
			HideRateUsWindows();
		}

		public static void SendEmail()
		{
			Application.OpenURL("mailto:?subject=" + System.Uri.EscapeDataString(Application.identifier + " feedback"));
			HideRateUsWindows();
		}
	}
}
