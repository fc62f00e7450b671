// Stand-in for Edelweiss Decal System's DecalProjectorComponent: a plain component that renders nothing.
using UnityEngine;

namespace Edelweiss.DecalSystem
{
    public class DecalProjectorComponent : MonoBehaviour
    {
    }
}
