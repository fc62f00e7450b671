using UnityEngine;
using Edelweiss.DecalSystem;

/// \addtogroup DecalSystemExamples
/// @{

/// \brief SkinnedDecals (DuplicateSkinnedMeshes) example.
/// Here you can add your code depending on the scenario
public class DS_SkinnedDecals : SkinnedDecals
{
    /// <summary>
    /// Overridden so skinned decal objects get a DS_SkinnedDecalsMeshRenderer, where
    /// scenario-specific renderer code can be added.
    /// </summary>
    protected override SkinnedDecalsMeshRenderer AddSkinnedDecalsMeshRendererComponentToGameObject(GameObject a_GameObject)
    {
        SkinnedDecalsMeshRenderer skinnedDecalsMeshRenderer = a_GameObject.AddComponent<DS_SkinnedDecalsMeshRenderer>();
        return skinnedDecalsMeshRenderer;
    }
}

/// @}
