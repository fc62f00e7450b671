using UnityEngine;
using Edelweiss.DecalSystem;

/// \addtogroup DecalSystemExamples
/// @{

/// \brief Decals (DuplicateStaticMeshes) example.
/// Here you can add your code depending on the scenario
public class DS_Decals : Decals
{
    /// <summary>
    /// Overridden so decal objects get a DS_DecalsMeshRenderer, where scenario-specific renderer
    /// code can be added.
    /// </summary>
    protected override DecalsMeshRenderer AddDecalsMeshRendererComponentToGameObject(GameObject a_GameObject)
    {
        DecalsMeshRenderer decalsMeshRenderer = a_GameObject.AddComponent<DS_DecalsMeshRenderer>();
        return decalsMeshRenderer;
    }
}

/// @}
