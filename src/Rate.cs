/*
 * Opens the store page for bundleId through a market URL when the rate action is triggered.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rate : MonoBehaviour {
    public string bundleId;

    public void OnRateClicked()
    {
        Application.OpenURL("market://details?id=" + bundleId);
    }
}
