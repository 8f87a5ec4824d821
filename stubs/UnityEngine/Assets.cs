// Stand-in for UnityEngine's assets, media and physics components (Texture, Material, Camera, AudioSource, AudioListener,
// BoxCollider, TouchScreenKeyboard) as plain state holders (the Unity engine is not available here); an AudioSource
// keeps and logs the clips it plays.
namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Camera : Behaviour { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;

        public readonly System.Collections.Generic.List<AudioClip> Played = new System.Collections.Generic.List<AudioClip>();

        public void PlayOneShot(AudioClip clip, float volumeScale) { Played.Add(clip); System.Console.WriteLine("[Sound] " + clip.name); }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class BoxCollider : Component
    {
        [SerializeField] bool mEnabled = true;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
    }

    public sealed class TouchScreenKeyboard { }
}
