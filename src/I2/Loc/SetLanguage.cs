/*
 * Component that sets LocalizationManager.CurrentLanguage to _Language only when HasLanguage
 * accepts that name; OnClick simply calls ApplyLanguage.
 */
using I2.Loc;
using UnityEngine;

namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/SetLanguage")]
	public class SetLanguage : MonoBehaviour
	{
		public string _Language;

		private void OnClick()
		{
			this.ApplyLanguage();
		}

		public void ApplyLanguage()
		{
			if (LocalizationManager.HasLanguage(this._Language, true, true))
			{
				LocalizationManager.CurrentLanguage = this._Language;
			}
		}
	}
}
