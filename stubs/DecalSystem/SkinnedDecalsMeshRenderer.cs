// Stand-in for Edelweiss Decal System's SkinnedDecalsMeshRenderer: a plain component that renders nothing.
using UnityEngine;

namespace Edelweiss.DecalSystem
{
    public class SkinnedDecalsMeshRenderer : MonoBehaviour
    {
    }
}
