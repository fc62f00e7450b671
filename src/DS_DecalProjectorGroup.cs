using Edelweiss.DecalSystem;

/// \addtogroup DecalSystemExamples
/// @{

/// \brief DecalProjectorGroup example.
/// Here you can add your code depending on the scenario
public class DS_DecalProjectorGroup : DecalProjectorGroup
{
}

/// @}
