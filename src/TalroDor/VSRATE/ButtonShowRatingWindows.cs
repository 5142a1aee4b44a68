/*
 * Toggle button for the rating window: each click flips RateUsManager's visibility, and every
 * frame the label is rewritten to match it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.VSRATE
{
	public class ButtonShowRatingWindows : MonoBehaviour {

        public Text text;

		public ButtonShowRatingWindows () {
		
		}
		
		// Update is called once per frame
		void Update () {
            // Checking every frame keeps the label right even when the window is shown or hidden
            // from elsewhere.
            SetText();
        }

		public void OnClicked (){
		    RateUsManager.ShowRateUs(!RateUsManager.RateUsIsVisible());
        }

        void SetText()
        {
            if (RateUsManager.RateUsIsVisible())
            {
                text.text = "Hide Rating Windows";
            }
            else
            {
                text.text = "Show Rating Windows";
            }
        }
	}
}
