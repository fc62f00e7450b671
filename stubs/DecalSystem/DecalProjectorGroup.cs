// Stand-in for Edelweiss Decal System's DecalProjectorGroup: a plain component that renders nothing.
using UnityEngine;

namespace Edelweiss.DecalSystem
{
    public class DecalProjectorGroup : MonoBehaviour
    {
    }
}
