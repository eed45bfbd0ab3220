// Stand-in for the Unity engine (UnityEngine): audio sources and clips. Nothing sounds; a source keeps its settings
// and whether it is playing (clips have no length here, so a sound plays until it is stopped or paused).
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        bool playing, paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool isPlaying => playing;

        public void Play() { playing = clip; paused = false; }
        public void PlayOneShot(AudioClip clip)
        {
            if (clip) { playing = true; paused = false; }
            else Debug.LogWarning("PlayOneShot: no clip");
        }
        public void Stop() { playing = paused = false; }
        public void Pause() { if (playing) { playing = false; paused = true; } }
        public void UnPause() { if (paused) { playing = true; paused = false; } }
    }
}
