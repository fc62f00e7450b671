using Edelweiss.DecalSystem;

/// \addtogroup DecalSystemExamples
/// @{

/// \brief SkinnedDecalsMeshRenderer example.
/// Here you can add your code depending on the scenario
public class DS_SkinnedDecalsMeshRenderer : SkinnedDecalsMeshRenderer
{
}

/// @}
