/*
 * Projectile that, on each collision, writes the struck collider into DamageInformation and sends
 * ReceiveDamage up that collider's parents. It does nothing until DamageInformation is assigned.
 */
using UnityEngine;

//
// TPSA_PhysicsFireObject - Projectile that passes its damage to what it strikes
//
public class TPSA_PhysicsFireObject : MonoBehaviour {
    public TPSA_Damage DamageInformation;
    public Rigidbody SelfRigidBody;

    void Awake()
    {
        if (SelfRigidBody == null)
        {
            SelfRigidBody = rigidbody;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (DamageInformation == null) { return; }
        // The same TPSA_Damage object is reused, so each hit overwrites the collider stored by the
        // last one.
        DamageInformation.collider = collision.collider;
        collision.collider.SendMessageUpwards("ReceiveDamage", DamageInformation, SendMessageOptions.DontRequireReceiver);
    }
}
