using Edelweiss.DecalSystem;

/// \addtogroup DecalSystemExamples
/// @{

/// \brief DecalsMeshRenderer example.
/// Here you can add your code depending on the scenario
public class DS_DecalsMeshRenderer : DecalsMeshRenderer
{
}

/// @}
