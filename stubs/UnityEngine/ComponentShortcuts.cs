// Stand-in for Unity 4's shortcut properties on Component and GameObject (collider, renderer, guiTexture): each is GetComponent of that type.
namespace UnityEngine
{
    public partial class Component
    {
        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public GUITexture guiTexture
        {
            get { return GetComponent<GUITexture>(); }
        }
    }

    public partial class GameObject
    {
        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }
    }
}
