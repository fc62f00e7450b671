//
// TPSA_Jump - Kind of obstacle; the names are also Animator bool names
//
public class TPSA_Jump {
    public enum Type { JumpOver, StepUp, JumpWall }
}
