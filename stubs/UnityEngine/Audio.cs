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

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Pause() { isPlaying = false; }

        public void Stop() { isPlaying = false; }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class SystemInfo
    {
        public static string deviceModel = "Stand-in Android Phone";
    }
}
