// Stand-in for Edelweiss Decal System's SkinnedDecalProjectorGroup: a plain component that renders nothing.
using UnityEngine;

namespace Edelweiss.DecalSystem
{
    public class SkinnedDecalProjectorGroup : MonoBehaviour
    {
    }
}
