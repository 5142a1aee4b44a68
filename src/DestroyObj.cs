using UnityEngine;

public class DestroyObj : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    public void DestroySelfObj(float time)
    {
        // Removes the whole GameObject after time seconds; 0 removes it at the end of the frame.
        Destroy(gameObject, time);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
