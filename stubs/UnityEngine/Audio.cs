// Stand-in for UnityEngine's AudioSource: it keeps what would be playing and logs what starts; no sound is made.
namespace UnityEngine
{
    public enum AudioType
    {
        WAV = 20
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            Debug.Log("AudioSource " + name + " plays " + (clip == null ? "nothing" : clip.name));
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /// <summary>
        /// volumeScale is ignored here, where Unity scales the clip's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Debug.Log("AudioSource " + name + " plays once " + (clip == null ? "nothing" : clip.name));
        }
    }
}
