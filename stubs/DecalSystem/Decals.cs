// Stand-in for Edelweiss Decal System's Decals: a plain component that makes its mesh-renderer object and renders nothing.
using UnityEngine;

namespace Edelweiss.DecalSystem
{
    public class Decals : MonoBehaviour
    {
        public DecalsMeshRenderer DecalsMeshRenderer;

        void Start()
        {
            GameObject rendererObject = new GameObject("Decals Mesh Renderer");
            rendererObject.transform.parent = transform;
            DecalsMeshRenderer = AddDecalsMeshRendererComponentToGameObject(rendererObject);
        }

        // Subclasses override this to add their own renderer type.
        protected virtual DecalsMeshRenderer AddDecalsMeshRendererComponentToGameObject(GameObject a_GameObject)
        {
            return a_GameObject.AddComponent<DecalsMeshRenderer>();
        }
    }
}
