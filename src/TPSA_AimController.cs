/*
 * Holds a character's aim state. If Character is left unset, Awake points it at this object's own
 * transform.
 */
using UnityEngine;

//
// TPSA_AimController - Aim state of the character
//
public class TPSA_AimController : MonoBehaviour {
    public bool Active = false;
    public Vector3 RightHandRotationAdjust;
    public Transform Character;

    void Awake()
    {
        if (Character == null)
        {
            Character = transform;
        }
    }
}
