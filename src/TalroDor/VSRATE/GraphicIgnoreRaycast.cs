/*
 * Makes its UI object ignore raycasts: the filter answers false for every point, so the graphic
 * never takes a hit, and each tested point is logged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.VSRATE
{
	public class GraphicIgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter {
		public GraphicIgnoreRaycast () {
		
		}

		public bool IsRaycastLocationValid (Vector2 screenPoint, Camera eventCamera)
		{
			print ("screenPoint = " + screenPoint);
			return false;
		}
	}
}
