// Stand-in for Unity's engine: sound is this stand-in's device, which prints what it plays.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>
        /// As in Unity, a source with a clip plays it when the scene wakes.
        /// </summary>
        private void Awake()
        {
            if (clip != null)
                Play();
        }

        public void Play()
        {
            Debug.Log("music " + clip.name);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            Debug.Log("sound " + clip.name);
        }
    }
}
