using UnityEngine;

//
// TPSA_IKArmSolver - Left hand target of the held weapon
//
public class TPSA_IKArmSolver : MonoBehaviour {
    public Transform Target;
    public bool IsActive = false;
}
