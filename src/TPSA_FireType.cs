//
// TPSA_FireType - How a weapon fires
//
public class TPSA_FireType {
    public enum Type { Raycast, Physics, Trajectory }
}
