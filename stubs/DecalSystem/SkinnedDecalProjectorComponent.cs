// Stand-in for Edelweiss Decal System's SkinnedDecalProjectorComponent: a plain component that renders nothing.
using UnityEngine;

namespace Edelweiss.DecalSystem
{
    public class SkinnedDecalProjectorComponent : MonoBehaviour
    {
    }
}
