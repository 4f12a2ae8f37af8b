// Stand-in for Unity's audio, animation and rendering components (UnityEngine): nothing is heard
// or drawn; an AudioSource prints what it plays. Not Unity: a plain stand-in.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine($"[audio {gameObject.name}] {clip.name}");
        }

        public void Play()
        {
            Console.WriteLine($"[audio {gameObject.name}] {clip.name}{(loop ? " (loop)" : "")}");
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class CanvasGroup : Component
    {
        public float alpha;
    }

    // Keeps the parameters that the scripts set; there are no animations to drive.
    public class Animator : Component
    {
        readonly Dictionary<string, object> parameters = new();

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }
    }
}
