// Stands in for Unity's engine API (not Unity's code): animation, particles, sound, sprites and UI keep
// what they are told so a caller can read it; nothing is rendered and no sound plays.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public class Animator : Component {
        public string state;
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public readonly HashSet<string> triggers = new HashSet<string>();

        public void Play(string stateName) => state = stateName;
        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class ParticleSystem : Component {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component {
        public float volume = 1;
        /// <summary>The clip of the last PlayOneShot.</summary>
        public AudioClip lastShot;
        public void PlayOneShot(AudioClip clip, float volumeScale) => lastShot = clip;
    }

    public class SpriteRenderer : Component {
        public Color color = Color.white;
        public bool enabled = true;
    }

    public class Material : Object {
        public Color color = Color.white;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute {
        public ContextMenu(string itemName) { }
    }
}

namespace UnityEngine.UI {
    public class Image : Component {
        public Color color = Color.white;
    }

    public class Text : Component {
        public string text;
    }
}
