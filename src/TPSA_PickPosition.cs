//
// TPSA_PickPosition - Height of a pick object; the names form the Animator bools PickDown, PickMiddle, PickUp
//
public class TPSA_PickPosition {
    public enum Position { Down, Middle, Up }
}
