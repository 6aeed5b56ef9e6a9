// Stand-in for the Unity engine's components and assets that src/ uses: animation, sound,
// colliders, the character controller, the camera, materials and the inspector attributes.
// No clips, sounds or pictures exist here: they are names and flags.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        public string name;
        public int layer;
        /// <summary>True while the clip plays.</summary>
        public bool enabled;
        internal readonly List<Transform> mixingTransforms = new List<Transform>();
        public void AddMixingTransform(Transform mix) => mixingTransforms.Add(mix);
    }

    /// <summary>A state per clip name, made when first asked for; enumerating gives the states.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name] => states.TryGetValue(name, out var state) ? state : states[name] = new AnimationState { name = name };

        /// <summary>Makes the clip the one playing on its layer; other layers keep theirs.</summary>
        public void Play(string animation)
        {
            var state = this[animation];
            foreach (var other in states.Values) if (other.layer == state.layer) other.enabled = false;
            state.enabled = true;
        }

        public void CrossFade(string animation) => Play(animation);
        public void Blend(string animation) => this[animation].enabled = true;
        public void Stop(string name) => this[name].enabled = false;
        public bool IsPlaying(string name) => this[name].enabled;
        public IEnumerator GetEnumerator() => states.Values.GetEnumerator();
    }

    public class AudioClip : Object { }
    public class AnimationClip : Object { }
    public class Texture : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        public void Play() => isPlaying = clip != null;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.GetValueOrDefault(name);
    }

    /// <summary>A sphere of radius about the object's position.</summary>
    public class Collider : Behaviour
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class CharacterController : Collider
    {
        /// <summary>Half the width of the square floor at y = 0 about the origin; past its edge the object falls.</summary>
        public static float floorSize = 8;

        public void Move(Vector3 motion)
        {
            Vector3 from = transform.position, to = from + motion;
            if (Math.Abs(to.x) <= floorSize && Math.Abs(to.z) <= floorSize && from.y >= 0 && to.y < 0) to.y = 0;
            transform.position = to;
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) => this.header = header;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}
