using UnityEngine;

//
// TPSA_Damage - Sent with the ReceiveDamage message
//
public class TPSA_Damage {
    public RaycastHit hit;
    public Collider collider;
    public Ray ray;
    public float Damage;
    public float Power;
}
