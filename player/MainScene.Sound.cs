using UnityEngine;

// The sound controller's clips (its Source, an AudioSource, comes from the scene wiring).
public static partial class MainScene
{
    static void SoundData()
    {
        SoundController sound = GameObject.Find("SoundController").GetComponent<SoundController>();
        foreach (System.Reflection.FieldInfo field in typeof(SoundController).GetFields())
            if (field.FieldType == typeof(AudioClip))
                field.SetValue(sound, new AudioClip { name = field.Name });
    }
}
