/*
 * Button click handler that passes the click on to RateUsManager.SendEmail for the email action.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.VSRATE
{
	public class ButtonSendEmail : MonoBehaviour {
		
		public ButtonSendEmail () {
			
		}
		
		public void OnClikedSendEmail(){
			RateUsManager.SendEmail ();
		}

	}
}
