using UnityEngine;

//
// TPSA_PlayerCamera - Player camera state; the body's yaw follows AimX
//
public class TPSA_PlayerCamera : MonoBehaviour {
    public GameObject MCamera;
    public Camera CameraObject;
    public bool CanControll = true;
    public bool IsAimed = false;
    public bool IsCrouched = false;
    public float AimX = 0.0f;
    public Transform LookAt;
    public Transform AimTarget;
    bool freeRotation = false;

    void Update()
    {
        if (CanControll)
        {
            AimX += Input.GetAxis("Mouse X");
        }
    }
    //
    // Function - Free rotation while the character is turned by cover or jump animations
    //
    public void SetFreeRotation(bool free)
    {
        freeRotation = free;
    }
}
