// Stand-in for the Unity engine's renderers, assets, particles and audio (UnityEngine). Nothing is drawn:
// renderers keep the state that the game sets, and a played sound is printed by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material() };

        /// <summary>
        /// This returns the first material itself, where Unity's material makes a copy for this
        /// renderer.
        /// </summary>
        public Material material => materials[0];
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Color color = Color.white;

        public Vector2 mainTextureOffset
        {
            get => offsets.TryGetValue("_MainTex", out Vector2 offset) ? offset : Vector2.zero;
            set => offsets["_MainTex"] = value;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            offsets[name] = value;
        }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }
        public int height { get; }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture.width + "x" + texture.height };
        }
    }

    public class ParticleSystem : Component
    {
        public float startSizeMultiplier = 1;
        public float startSpeedMultiplier = 1;
        public float startLifetimeMultiplier = 1;

        public MainModule main => new MainModule(this);

        /// <summary>
        /// Play and Clear do nothing, and no particles ever exist.
        /// </summary>
        public void Play()
        {
        }

        public void Clear()
        {
        }

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float startSizeMultiplier
            {
                get => system.startSizeMultiplier;
                set => system.startSizeMultiplier = value;
            }

            public float startSpeedMultiplier
            {
                get => system.startSpeedMultiplier;
                set => system.startSpeedMultiplier = value;
            }

            public float startLifetimeMultiplier
            {
                get => system.startLifetimeMultiplier;
                set => system.startLifetimeMultiplier = value;
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("[sound] " + clip?.name);
        }
    }
}
