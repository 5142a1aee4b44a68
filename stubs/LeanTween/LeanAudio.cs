// Stand-in for LeanTween's LeanAudio: playing a clip only logs it; no sound is made.
using UnityEngine;

public class LeanAudio
{
    public static void play(AudioClip audio)
    {
        Debug.Log("LeanAudio plays " + (audio == null ? "nothing" : audio.name));
    }
}
