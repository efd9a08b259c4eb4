// Stand-in for Unity's audio: AudioClip, AudioSource and AudioListener (the engine cannot run here).
// Nothing is heard; what a source plays and whether the listener is paused are recorded.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Records "Sound &lt;clip&gt;" unless the listener is paused.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (!AudioListener.pause)
            {
                Engine.Record("Sound " + clip.name);
            }
        }
    }

    public static class AudioListener
    {
        static bool paused;

        static AudioListener()
        {
            Engine.Resetting += () => paused = false;
        }

        /// <summary>Each change is recorded.</summary>
        public static bool pause
        {
            get { return paused; }
            set
            {
                paused = value;
                Engine.Record(value ? "Audio paused" : "Audio resumed");
            }
        }
    }
}
