// Stand-in for Unity's built-in components and assets (Camera, renderers, materials, textures, sound, particles, light): state only; nothing is drawn or heard.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // An orthographic view: orthographicSize is half the view's height in world units.
        public float orthographicSize = 5f;
        public int cullingMask = -1;

        // The enabled camera tagged MainCamera, else the first enabled camera.
        public static Camera main
        {
            // The fallback to the first enabled camera belongs to this stub only. Unity returns
            // just a camera tagged MainCamera, and null when there is none.
            get
            {
                Camera first = null;
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (!c.enabled)
                    {
                        continue;
                    }
                    if (c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                    if (first == null)
                    {
                        first = c;
                    }
                }
                return first;
            }
        }

        float HalfWidth
        {
            get { return orthographicSize * Screen.width / Screen.height; }
        }

        /// <summary>
        /// Every camera in this stub maps points as an orthographic view. Unity would project
        /// differently for a perspective camera.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformDirection(position - transform.position);
            return new Vector3(local.x / (2f * HalfWidth) + 0.5f, local.y / (2f * orthographicSize) + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * HalfWidth, (position.y - 0.5f) * 2f * orthographicSize, position.z);
            return transform.position + transform.TransformDirection(local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f));
            return new Ray(origin, transform.forward);
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public int renderQueue = 2000;
    }

    public class Renderer : Component
    {
        Material m_material = new Material();

        // Whether m_material is this renderer's own copy; a copy of the object starts sharing again.
        [System.NonSerialized]
        bool m_ownCopy;

        // This renderer's own material: the shared one is copied on first use, as in Unity.
        public Material material
        {
            get
            {
                if (!m_ownCopy)
                {
                    Material copy = new Material();
                    if (m_material != null)
                    {
                        copy.name = m_material.name;
                        copy.mainTexture = m_material.mainTexture;
                        copy.mainTextureOffset = m_material.mainTextureOffset;
                        copy.renderQueue = m_material.renderQueue;
                    }
                    m_material = copy;
                    m_ownCopy = true;
                }
                return m_material;
            }
        }

        public Material sharedMaterial
        {
            get { return m_material; }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
    }

    public class Light : Behaviour
    {
        public Texture cookie;
    }

    public class AudioClip : Object
    {
        // A blank clip: silent, one second long.
        internal float m_length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        float m_endTime = -1f;
        bool m_looping;

        public bool isPlaying
        {
            get { return m_looping || Time.time < m_endTime; }
        }

        public void Play()
        {
            m_endTime = clip == null ? -1f : Time.time + clip.m_length;
            m_looping = clip != null && loop;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null)
            {
                m_endTime = System.Math.Max(m_endTime, Time.time + clip.m_length);
            }
        }

        public void Stop()
        {
            m_endTime = -1f;
            m_looping = false;
        }
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f;

        // A blank effect plays for one second.
        float m_endTime = -1f;

        public bool isPlaying
        {
            get { return Time.time < m_endTime; }
        }

        public void Play()
        {
            m_endTime = Time.time + 1f;
        }
    }
}
