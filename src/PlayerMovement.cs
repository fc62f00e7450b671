using UnityEngine;

//
// PlayerMovement - Current player position index, read by PositionHandler and the enemies
//
public class PlayerMovement : MonoBehaviour {
    public static int index;
}
