// Stand-in for Edelweiss Decal System's SkinnedDecals: a plain component that makes its mesh-renderer object and renders nothing.
using UnityEngine;

namespace Edelweiss.DecalSystem
{
    public class SkinnedDecals : MonoBehaviour
    {
        public SkinnedDecalsMeshRenderer SkinnedDecalsMeshRenderer;

        void Start()
        {
            GameObject rendererObject = new GameObject("Skinned Decals Mesh Renderer");
            rendererObject.transform.parent = transform;
            SkinnedDecalsMeshRenderer = AddSkinnedDecalsMeshRendererComponentToGameObject(rendererObject);
        }

        // Subclasses override this to add their own renderer type.
        protected virtual SkinnedDecalsMeshRenderer AddSkinnedDecalsMeshRendererComponentToGameObject(GameObject a_GameObject)
        {
            return a_GameObject.AddComponent<SkinnedDecalsMeshRenderer>();
        }
    }
}
