// Part of the Unity engine stand-in: renderers, sprites, textures, materials and audio (plain state).

namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder;
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Texture : Object
    {
        internal int _width;
        internal int _height;

        public virtual int width
        {
            get { return _width; }
            set { _width = value; }
        }

        public virtual int height
        {
            get { return _height; }
            set { _height = value; }
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            _width = width;
            _height = height;
            name = "";
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// The rect and pivot are ignored, so unlike Unity's the sprite keeps only the texture's
        /// name.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture == null ? "" : texture.name };
        }
    }

    public class Material : Object
    {
        public Material()
        {
            name = "";
        }
    }

    // Holds what the game sets; nothing is heard. isPlaying is true from Play to Stop.
    public class AudioSource : Behaviour
    {
        public float pitch = 1f;
        private bool _playing;

        public bool isPlaying
        {
            get { return _playing && isActiveAndEnabled; }
        }

        public void Play()
        {
            _playing = true;
        }

        public void Stop()
        {
            _playing = false;
        }
    }
}
