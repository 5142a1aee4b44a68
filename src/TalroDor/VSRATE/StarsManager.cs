/*
 * Star-rating control: every star starts transparent; clicking a star at index fills stars 0
 * through that index, clears the rest and raises the static onNewratingEvent with that index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.VSRATE
{
	public class StarsManager : MonoBehaviour {
        public GameObject[] stars;

        public static event OnNewratingEventHandler onNewratingEvent;

        public delegate void OnNewratingEventHandler(int index);

        void Awake(){
            for(int i = 0; i < stars.Length;i ++)
            {
                SetColorAlpha(stars[i], 0f);
            }
        }

        public void OnClicked (int index)
		{
            // Example: with five stars and index 2, stars 0 to 2 get alpha 1 and stars 3 and 4 get
            // alpha 0; index must be below stars.Length.
            for (int i = 0; i <= index; i ++)
            {
                SetColorAlpha(stars[i], 1f);
            }

            for (int i = index+1; i < stars.Length; i++)
            {
                SetColorAlpha(stars[i], 0f);
            }

            if (onNewratingEvent != null)
            {
                onNewratingEvent(index);
            }
        }

        void SetColorAlpha(GameObject star,float alpha)
        {
            // Color is a struct, so the changed copy has to be assigned back to the Image.
            Color color = star.GetComponent<Image>().color;
            color.a = alpha;
            star.GetComponent<Image>().color = color;
        }
	
	}
}
