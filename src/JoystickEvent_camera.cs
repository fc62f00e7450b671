using UnityEngine;

//
// JoystickEvent_camera - Marker on the MainCamera
//
public class JoystickEvent_camera : MonoBehaviour {
}
