/*
 * Settings and running state of one weapon slot, kept as an element of
 * TPSA_WeaponController.Weapons. Being serializable lets the slot be stored in that array with its
 * component.
 */
using UnityEngine;

//
// TPSA_WeaponConfig - Settings and state of one weapon slot
//
[System.Serializable]
public class TPSA_WeaponConfig {
    // Slot
    public int WeaponId;
    /// <summary>
    /// False marks an empty slot; AddWeapon sets it true when it fills the slot.
    /// </summary>
    public bool HasWeapon = false;
    public bool IsSelected = false;
    public GameObject WeaponGM;
    public Transform Weapon;
    // Hands
    public Transform LeftHandIK;
    public Vector3 RightHandRotationAdjust;
    // Scope / Crosshair
    public bool UseScope = false;
    public GameObject Scope;
    public Texture Crosshair;
    // Effects
    public GameObject MuzzleFlash;
    public Transform MuzzleFlashPosition;
    public GameObject Capsule;
    public Transform CapsulePosition;
    public float CapsuleForce;
    // Physics / Trajectory fire object
    public GameObject PhysicsFireObject;
    /// <summary>
    /// AddWeapon points this at the muzzle point for Physics and Trajectory weapons; raycast
    /// weapons leave it null.
    /// </summary>
    public Transform PhysicsFireObjectPosition;
    // Shooting
    public float Power;
    public float Damage;
    public float Accuracy;
    public float ShootRange = 800.0f;
    public float ShootTimeout;
    // Bullets
    public int BulletsLeft;
    public int MaxBullets;
    /// <summary>
    /// Defaults to 1; AddWeapon does not change it.
    /// </summary>
    public int BulletPerShot = 1;
    /// <summary>
    /// BulletBoxCount is the number of boxes held and BulletBoxMax is the cap; AddWeapon starts
    /// them at 2 and 5.
    /// </summary>
    public int BulletBoxCount;
    public int BulletBoxMax;
    // Sounds
    public AudioClip ShootSound;
    public AudioClip NoBulletsSound;
    // Types
    public TPSA_FireType.Type FireType;
    public TPSA_BulletType.Type BulletType;
}
