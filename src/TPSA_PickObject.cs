/*
 * Pickup trigger. When a collider carrying TPSA_PlayerController enters, it registers this object
 * with the player and sets CanPickup. Leaving clears only CanPickup, so the player keeps its last
 * registered pick object.
 */
using UnityEngine;

//
// TPSA_PickObject - Weapon or bullet box the player can pick up while inside its trigger
//
public class TPSA_PickObject : MonoBehaviour {
    public TPSA_PickPosition.Position PickPosition;
    public TPSA_Object.Type type;
    public int WeaponId;
    public int Quantity = 1;
    public TPSA_BulletType.Type BulletType;

    void OnTriggerEnter(Collider other)
    {
        TPSA_PlayerController player = other.GetComponent<TPSA_PlayerController>();
        if (player == null) { return; }
        player.SetPickObject(this);
        player.CanPickup = true;
    }

    void OnTriggerExit(Collider other)
    {
        TPSA_PlayerController player = other.GetComponent<TPSA_PlayerController>();
        if (player == null) { return; }
        player.CanPickup = false;
    }
}
