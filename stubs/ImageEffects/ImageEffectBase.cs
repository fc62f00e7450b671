// Stand-in for Unity Standard Assets' ImageEffectBase: gives image effects a material made from their shader.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
    public Shader shader;

    Material m_Material;

    // Made once from shader on first use.
    protected Material material
    {
        get
        {
            if (m_Material == null)
            {
                m_Material = new Material(shader);
            }
            return m_Material;
        }
    }
}
