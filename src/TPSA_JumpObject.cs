using UnityEngine;

//
// TPSA_JumpObject - Marks an obstacle the player can jump over, step up or jump a wall
//
public class TPSA_JumpObject : MonoBehaviour {
    public TPSA_Jump.Type JumpType;
}
