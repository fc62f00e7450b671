//
// TPSA_Object - What a pick object gives
//
public class TPSA_Object {
    public enum Type { Weapon, BulletBox }
}
