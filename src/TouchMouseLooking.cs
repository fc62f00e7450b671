/*
 * Turns this object from mouse movement and single-finger drags into yaw and pitch angles, clamps
 * them and applies them on top of the rotation captured in Start. Mouse input adds to the angles
 * only at normal time scale; a finger with id 0 in the left part of the screen sets them from last
 * frame's angles plus the drag. Sensitivity switches to the aim value while the player shows a
 * scope on a scoped weapon. Recoil, Stun and SetRotation change the same angles from outside.
 */
using UnityEngine;


public class TouchMouseLooking : MonoBehaviour
{
    //
    // Rotation
    public float rotationX = 0.0f;
    public float rotationY = 0.0f;
    float rotationXtemp = 0.0f;
    float rotationYtemp = 0.0f;
    Quaternion originalRotation;
    float stunY = 0.0f;

    //
    // Sensitivity
    public float sensitivityX = 1F;
    public float sensitivityY = 1F;

    //
    // Angle
    public float minimumX = -360F;
    public float maximumX = 360F;
    public float minimumY = -60F;
    public float maximumY = 60F;

    //
    // Mouse Smooth / Delay
    public float delayMouse = 1F;

    //
    // Touch
    Vector2 controllerPositionTemp;
    Vector2 controllerPositionNext;

    // Sensitivity of Aim
    float sensitivity = 0.25f;
    float aimSensitivity = 2.0f;
    public float currentSensitivity = 0.0f;
    //
    // Accesss Weapon
    //
     public TPSA_WeaponController weaponController;
    public TPSA_PlayerController playerController;
    void Awake()
    {
        weaponController = GameObject.FindGameObjectWithTag("Player").GetComponent<TPSA_WeaponController>();
        playerController =  GameObject.FindGameObjectWithTag("Player").GetComponent<TPSA_PlayerController>();
    }
    // Update is called once per frame
    void Update()
    {
        sensitivityY = sensitivityX;
        // The stun offset decays by a twentieth each frame: 10 becomes 9.5, then 9.025.
        stunY += (0.0f - stunY) / 20;
        if (Time.timeScale == 1)
        {
            rotationX += Input.GetAxis("Mouse X") * sensitivityX;
            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
        }

        for (int i = 0; i < Input.touchCount; i++)
        {
            // Only touches in the left part count: on a 1300-pixel-wide screen, x up to 1000.
            if (Input.GetTouch(i).position.x <= Screen.width / 1.3)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began && Input.GetTouch(i).fingerId == 0)
                {
                    // A new touch only sets the anchor, with y flipped to count from the top, so
                    // the first frame adds no rotation.
                    controllerPositionNext = new Vector2(Input.GetTouch(i).position.x, Screen.height - Input.GetTouch(i).position.y);
                    controllerPositionTemp = controllerPositionNext;
                }
                else if (Input.GetTouch(i).fingerId == 0)
                {
                    controllerPositionNext = new Vector2(Input.GetTouch(i).position.x, Screen.height - Input.GetTouch(i).position.y);

                    Vector2 delta = controllerPositionNext - controllerPositionTemp;

                    // The angles are rebuilt from last frame's values plus the drag scaled by
                    // frame time; the anchor then moves halfway to the finger, so a still finger's
                    // effect halves every frame.
                    rotationX = rotationXtemp + (delta.x * sensitivityX * Time.deltaTime);
                    // y counts from the top, so the delta is negated to make an upward drag raise
                    // the pitch.
                    rotationY = rotationYtemp + (-delta.y * sensitivityY * Time.deltaTime);



                    controllerPositionTemp = Vector2.Lerp(controllerPositionTemp, controllerPositionNext, 0.5f);
                }
            }
        }
        
        // The sensitivity chosen here applies to next frame's input: 2 when scoped, 0.25
        // otherwise.
        if (playerController.ShowScop && weaponController.CurrentSelectedWeapon.UseScope) { currentSensitivity = aimSensitivity; } else { currentSensitivity = sensitivity; }
        sensitivityX = currentSensitivity; sensitivityY = currentSensitivity;

        // Yaw reaching 360 or -360 resets to 0 together with its saved copy.
        if (rotationX >= 360)
        {
            rotationX = 0;
            rotationXtemp = 0;
        }

        if (rotationX <= -360)
        {
            rotationX = 0;
            rotationXtemp = 0;
        }

        rotationX = ClampAngle(rotationX, minimumX, maximumX);
        // ClampAngle folds the angle once by 360 and then clamps it; pitch stays within -60 to 60.
        rotationY = ClampAngle(rotationY, minimumY, maximumY);

        Quaternion xQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
        // The stun offset tilts the view but never enters the saved pitch, so it fades as it
        // decays.
        Quaternion yQuaternion = Quaternion.AngleAxis(rotationY + stunY, Vector3.left);

        transform.localRotation = originalRotation * xQuaternion * yQuaternion;

        rotationXtemp = rotationX;
        rotationYtemp = rotationY;
    }

    void Recoil(float amount)
    {
        // The saved pitch takes the kick too, since a drag rebuilds the rotation from it.
        rotationY += amount;
        rotationYtemp += amount;
    }

    void Stun(float val)
    {
        stunY = val;
    }

    void Start()
    {
        if (rigidbody)
        { rigidbody.freezeRotation = true; }

        // Base rotation that all yaw and pitch are applied on top of.
        originalRotation = transform.localRotation;
    }

    private static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360f) { angle += 360F; }
        if (angle > 360f) { angle -= 360F; }

        return Mathf.Clamp(angle, min, max);
    }

    public void SetRotation(GameObject Go)
    {
        // Rebases the look on another object's rotation and zeroes the accumulated angles and
        // their saved copies.
        originalRotation = Go.transform.localRotation;
        rotationY = 0.0f;
        rotationX = 0.0f;
        rotationYtemp = 0.0f;
        rotationXtemp = 0.0f;
    }
}
