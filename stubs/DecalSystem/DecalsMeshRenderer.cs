// Stand-in for Edelweiss Decal System's DecalsMeshRenderer: a plain component that renders nothing.
using UnityEngine;

namespace Edelweiss.DecalSystem
{
    public class DecalsMeshRenderer : MonoBehaviour
    {
    }
}
