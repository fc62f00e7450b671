using Edelweiss.DecalSystem;

/// \addtogroup DecalSystemExamples
/// @{

/// \brief SkinnedDecalProjectorComponent example.
/// Here you can add your code depending on the scenario
public class DS_SkinnedDecalProjector : SkinnedDecalProjectorComponent
{
}

/// @}
