using Edelweiss.DecalSystem;

/// \addtogroup DecalSystemExamples
/// @{

/// \brief SkinnedDecalProjectorGroup example.
/// Here you can add your code depending on the scenario
public class DS_SkinnedDecalProjectorGroup : SkinnedDecalProjectorGroup
{
}

/// @}
