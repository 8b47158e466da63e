// Stands in for Unity's audio (AudioSource, AudioClip, AudioListener) and SystemInfo. Nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Stand-in only: a named clip for the host's scene.
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Pause() { isPlaying = false; }

        public void UnPause() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause;
        public static float volume = 1f;
    }

    public static class SystemInfo
    {
        public static string deviceModel = "Stand-in Android Phone";
    }
}
