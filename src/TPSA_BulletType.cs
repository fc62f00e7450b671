//
// TPSA_BulletType - What a weapon uses; boxes refill every weapon of the same type
//
public class TPSA_BulletType {
    public enum Type { Bullet, Melee, Grenade }
}
