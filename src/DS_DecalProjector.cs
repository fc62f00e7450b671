using Edelweiss.DecalSystem;

/// \addtogroup DecalSystemExamples
/// @{

/// \brief DecalProjectorComponent example.
/// Here you can add your code depending on the scenario
public class DS_DecalProjector : DecalProjectorComponent
{
}

/// @}
