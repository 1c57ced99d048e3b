// Stand-in for Unity's animation, audio and rendering components: data holders, nothing is drawn or heard.
// The animator controller's own transitions are scene assets and are not rebuilt: the host plays a state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        string state = string.Empty;
        public bool applyRootMotion = true;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
        /// <summary>
        /// A trigger set here stays true until SetBool clears it; in Unity the controller resets a
        /// trigger once a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void Play(string stateName) => state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        public bool IsName(string name) => state == name;
    }

    public class Animation : Behaviour
    {
        string clip;

        public bool Play(string animation)
        {
            clip = animation;
            return true;
        }

        public bool IsPlaying(string name) => clip == name;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        readonly Color[,] pixels;

        public Texture2D(int width, int height)
        {
            pixels = new Color[width, height];
        }

        public void SetPixel(int x, int y, Color color) => pixels[x, y] = color;
        public void Apply() { }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }
}
