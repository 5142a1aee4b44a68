/*
 * Button click handler that asks RateUsManager to open the rate-us URL.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.VSRATE
{
	public class ButtonRateUs : MonoBehaviour {

		public ButtonRateUs () {
		
		}

		public void OnClikedRateUs(){
			RateUsManager.OpenRateUsURL ();
		}
		
	}
}
