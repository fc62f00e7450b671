/*
 * Builds a level in code from blank assets, the way a scene would hold it. Build is the entry
 * point: it sets two PlayerPrefs values, then makes the ground, the main camera, the player wired
 * to that camera, one raycast weapon, the health panel, the hit effects, the wave-1 spawn points
 * and the ad objects. Player must run before AddWeapon, because AddWeapon appends to the Weapons
 * array that Player creates empty on the player's PWController. Build places no enemies: Rifleman
 * and Terrorist return prefabs for the caller to instantiate, with fields on their movement script
 * set by reflection.
 */
using System;
using UnityEngine;

/// <summary>
/// Builds the parts of a level as its scene file would hold them (scenes are not written): the
/// objects, their components and the inspector's field values. The art is blank placeholders:
/// clips and sounds with a length, empty textures, prefabs with the components their scripts need.
/// </summary>
public static class LevelScene
{
    /// <summary>
    /// Layer index given to the ground. The player gets it as a bit mask instead: 1 &lt;&lt; 8 =
    /// 256.
    /// </summary>
    public const int WalkableLayer = 8;

    public static AnimationClip Clip(string name, float length = 1f) { return new AnimationClip { name = name, length = length }; }

    /// <summary>
    /// Silent mono clip at 44100 Hz. The sample count is seconds times 44100, truncated, so the
    /// default 0.5 s gives 22050 samples and 2 s gives 88200.
    /// </summary>
    public static AudioClip Sound(string name, float seconds = 0.5f) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false); }

    /// <summary>
    /// The object is parented first and positioned second, so position is always a world position.
    /// For example, a child made at (0, 1, 0) sits at world y 1 wherever its parent is.
    /// </summary>
    public static GameObject Make(string name, Vector3 position, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    public static GameObject Ground()
    {
        // The box is 1 unit thick and centered at y -0.5, so its top face lies at y 0, where the
        // player's and enemies' colliders have their bottoms. Its 400 by 400 size covers ±200 in x
        // and z.
        GameObject go = Make("Ground", new Vector3(0, -0.5f, 0));
        go.layer = WalkableLayer;
        go.AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);
        return go;
    }

    /// <summary>The MainCamera-tagged camera behind the player's shoulder, looking along +z.</summary>
    public static Camera MainCamera()
    {
        // The MainCamera tag makes Camera.main return this camera. It starts unrotated, so it
        // faces +z from above and behind the origin.
        GameObject go = Make("Main Camera", new Vector3(0.5f, 2.3f, -3f), null, "MainCamera");
        Camera camera = go.AddComponent<Camera>();
        go.AddComponent<JoystickEvent_camera>();
        go.AddComponent<TouchMouseLooking>();
        return camera;
    }

    /// <summary>The "Player"-tagged object at the origin, with its camera rig, health bar, panels and ragdoll; unarmed until weapons are added.</summary>
    public static TPSA_PlayerController Player(Camera camera)
    {
        GameObject go = Make("Player", Vector3.zero, null, "Player");
        // Center y 1 and height 2 make the capsule span y 0 to 2, so it stands on the ground's top
        // face.
        CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0, 1, 0);
        capsule.radius = 0.3f;
        capsule.height = 2f;
        // Freezing rotation keeps physics contacts from tipping the capsule over.
        go.AddComponent<Rigidbody>().freezeRotation = true;
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>().clip = Sound("Hurt");
        go.AddComponent<TPSA_AimController>();
        TPSA_IKArmSolver ik = go.AddComponent<TPSA_IKArmSolver>();
        TPSA_PlayerController player = go.AddComponent<TPSA_PlayerController>();
        TPSA_WeaponController weapons = go.AddComponent<TPSA_WeaponController>();
        // Make takes world positions, and the player is at the origin, so Hips and Head land 1 and
        // 1.7 units up.
        Make("Hips", new Vector3(0, 1, 0), go.transform);
        Make("Head", new Vector3(0, 1.7f, 0), go.transform);

        // These objects are scene roots, not children of the player; only the references on the
        // player link them to it.
        player.HealthBar = Make("HealthBar", Vector3.zero).AddComponent<UISlider>();
        player.gameOverPanel = Make("GameOverPanel", Vector3.zero);
        player.PredictionLine = Make("PredictionLine", Vector3.zero).AddComponent<LineRenderer>();
        player.PCollider = capsule;
        player.IKArmSolver = ik;
        player.PWController = weapons;
        player.WalkableLayer = 1 << WalkableLayer;
        player.RagDoll = RagDoll();

        // The rig is its own root. Its LookAt sits on the player at y 1.6, and its AimTarget hangs
        // from the camera 10 units along +z: the camera at (0.5, 2.3, -3) gives (0.5, 2.3, 7).
        TPSA_PlayerCamera rig = Make("CameraRig", Vector3.zero).AddComponent<TPSA_PlayerCamera>();
        rig.MCamera = camera.gameObject;
        rig.CameraObject = camera;
        rig.LookAt = Make("LookAt", new Vector3(0, 1.6f, 0), go.transform).transform;
        rig.AimTarget = Make("AimTarget", camera.transform.position + new Vector3(0, 0, 10), camera.transform).transform;
        player.PCamera = rig;

        weapons.PController = player;
        // A non-null empty array that AddWeapon grows; no weapon slot exists until AddWeapon is
        // called.
        weapons.Weapons = new TPSA_WeaponConfig[0];
        weapons.Crosshair = new Texture2D(64, 64);
        return player;
    }

    static GameObject RagDoll()
    {
        // Make takes world positions, so the ragdoll's Hips and Head are placed in world space
        // whatever position the prefab has.
        GameObject ragdoll = Engine.Prefab("RagDoll");
        Make("Hips", new Vector3(0, 0.2f, 0), ragdoll.transform);
        Make("Head", new Vector3(0, 0.3f, 0.8f), ragdoll.transform);
        return ragdoll;
    }

    /// <summary>Gives the player a weapon in the next slot: its object in the hand with a muzzle point, owned.</summary>
    public static TPSA_WeaponConfig AddWeapon(TPSA_PlayerController player, int id, TPSA_FireType.Type fireType, TPSA_BulletType.Type bulletType)
    {
        GameObject weapon = Make("Weapon" + id, new Vector3(0.3f, 1.3f, 0.3f), player.transform);
        // Ammunition starts at 30 of 30 rounds and 2 of 5 boxes. The right-hand adjustment turns
        // 10 degrees per id around y, so id 1 gives 10 and id 3 gives 30. The muzzle point is 0.6
        // units along +z from the weapon.
        var config = new TPSA_WeaponConfig
        {
            WeaponId = id,
            HasWeapon = true,
            WeaponGM = weapon,
            Weapon = weapon.transform,
            LeftHandIK = Make("LeftHandIK", weapon.transform.position, weapon.transform).transform,
            RightHandRotationAdjust = new Vector3(0, id * 10, 0),
            MuzzleFlash = Engine.Prefab("MuzzleFlash"),
            MuzzleFlashPosition = Make("MuzzlePoint", weapon.transform.position + new Vector3(0, 0, 0.6f), weapon.transform).transform,
            Power = 10,
            Damage = 30,
            ShootRange = 800,
            ShootTimeout = 0.2f,
            BulletsLeft = 30,
            MaxBullets = 30,
            BulletBoxCount = 2,
            BulletBoxMax = 5,
            ShootSound = Sound("Shoot"),
            NoBulletsSound = Sound("NoBullets"),
            FireType = fireType,
            BulletType = bulletType,
        };
        // Only Physics and Trajectory weapons get a projectile prefab. It has a kinematic body and
        // the damage-passing component, and it starts from the muzzle point.
        if (fireType != TPSA_FireType.Type.Raycast)
        {
            GameObject projectile = Engine.Prefab("Projectile");
            projectile.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
            projectile.AddComponent<Rigidbody>().isKinematic = true;
            projectile.AddComponent<TPSA_PhysicsFireObject>();
            config.PhysicsFireObject = projectile;
            config.PhysicsFireObjectPosition = config.MuzzleFlashPosition;
        }
        TPSA_WeaponController controller = player.PWController;
        // Each call adds one slot at the end, so slot order follows call order; Build's single
        // call leaves Length at 1.
        Array.Resize(ref controller.Weapons, controller.Weapons.Length + 1);
        controller.Weapons[controller.Weapons.Length - 1] = config;
        return config;
    }

    /// <summary>The scene's hit sounds and particles, by the tag of what is hit.</summary>
    public static void HitEffects()
    {
        // HitTags pair with HitAudios and HitParticles by index, so the orders must match: Enemy
        // takes HitEnemy and BloodHit, and Wall takes HitWall and Sparks.
        TPSA_Sounds sounds = Make("Sounds", Vector3.zero).AddComponent<TPSA_Sounds>();
        sounds.FxAudios = new[] { Sound("Ricochet") };
        sounds.HitTags = new[] { "Enemy", "Wall" };
        sounds.HitAudios = new[] { Sound("HitEnemy"), Sound("HitWall") };
        TPSA_HitParticle particles = Make("HitParticles", Vector3.zero).AddComponent<TPSA_HitParticle>();
        particles.HitTags = new[] { "Enemy", "Wall" };
        particles.HitParticles = new[] { Engine.Prefab("BloodHit"), Engine.Prefab("Sparks") };
    }

    /// <summary>The EnePos-tagged PositionHandler with the spawn points of a wave (tagged EnemPos1, EnemPos2...).</summary>
    public static PositionHandler Spawner(int wave, params Vector3[] points)
    {
        // Spawn points are root objects named by wave and index and tagged by wave. Wave 1 with
        // three points makes EnemPos1_0 to EnemPos1_2, all tagged EnemPos1.
        PositionHandler handler = Make("EnemyPositions", Vector3.zero, null, "EnePos").AddComponent<PositionHandler>();
        for (int i = 0; i < points.Length; i++) Make("EnemPos" + wave + "_" + i, points[i], null, "EnemPos" + wave);
        return handler;
    }

    /// <summary>An enemy prefab named as the scripts expect, with the clips that its movement script names.</summary>
    public static GameObject EnemyPrefab<T>(string name, params string[] clips) where T : MonoBehaviour
    {
        GameObject go = Engine.Prefab(name);
        // The Enemy tag matches the hit-effect tables, so hits on enemies select HitEnemy and
        // BloodHit.
        go.tag = "Enemy";
        BoxCollider box = go.AddComponent<BoxCollider>();
        // A 0.6 by 2 by 0.6 box centered at y 1 spans y 0 to 2, the same height as the player's
        // capsule.
        box.center = new Vector3(0, 1, 0);
        box.size = new Vector3(0.6f, 2, 0.6f);
        go.AddComponent<CivilEnemyHealth>();
        go.AddComponent<AudioSource>().clip = Sound("EnemyShot");
        Animation animation = go.AddComponent<Animation>();
        // Each clip is one second long and is registered under its own name, so lookups by these
        // strings find it.
        foreach (string clip in clips) animation.AddClip(Clip(clip), clip);
        GameObject flash = Make("FireFlash", new Vector3(0, 1.5f, 0.5f), go.transform);
        GameObject bullet = Engine.Prefab("BulletEffect");
        bullet.AddComponent<EffectMove>();
        T movement = go.AddComponent<T>();
        // T must declare public fields named fireFlash, bulletEffect and DeathSound. GetField
        // returns null for a missing field, and SetValue then throws.
        typeof(T).GetField("fireFlash").SetValue(movement, flash);
        typeof(T).GetField("bulletEffect").SetValue(movement, bullet);
        typeof(T).GetField("DeathSound").SetValue(movement, Sound("EnemyDeath", 1f));
        return go;
    }

    public static GameObject Rifleman() { return EnemyPrefab<EnemyMovement>("Marine_Troop_rifle", "Fire_standing", "Fire_squat", "Run", "Daying_on_back"); }
    public static GameObject Terrorist() { return EnemyPrefab<CivilEnemymovement>("Terror_L1", "Shot_Rifle", "Down", "Run", "Death"); }

    /// <summary>The AdManager with the ads objects that AdsController finds by name.</summary>
    public static AdsController AdManager()
    {
        // The banner and interstitial objects are scene roots, made before the AdManager-tagged
        // object that carries AdsController.
        Make("AdmobBanner", Vector3.zero).AddComponent<AdmobBanner>().bannerViewID = "banner-id";
        Make("Interstitial", Vector3.zero).AddComponent<Interstitial>().interstitialID = "interstitial-id";
        return Make("AdManager", Vector3.zero, null, "AdManager").AddComponent<AdsController>();
    }

    /// <summary>The whole level: ground, the armed player, camera, health panel, hit effects, spawn points and the ads; the enemies come from Spawn.</summary>
    public static TPSA_PlayerController Build()
    {
        // Both values are written before any level object exists.
        PlayerPrefs.SetInt("Sound", 1);
        PlayerPrefs.SetInt("GameSound", 1);
        Ground();
        Camera camera = MainCamera();
        TPSA_PlayerController player = Player(camera);
        // The only starting weapon fills slot 0. It is a raycast bullet weapon, so no projectile
        // prefab is made.
        AddWeapon(player, 1, TPSA_FireType.Type.Raycast, TPSA_BulletType.Type.Bullet);
        GameObject panel = Make("PlayerHealth", Vector3.zero);
        // The panel shares the player's gameOverPanel object instead of making its own. Its 2 s
        // death sound holds 88200 samples.
        panel.AddComponent<PlayerHealth>().gameOverPanel = player.gameOverPanel;
        panel.AddComponent<AudioSource>().clip = Sound("PlayerDeath", 2f);
        panel.AddComponent<playdeathsound>();
        HitEffects();
        // Three wave-1 spawn points lie between z 18 and 25, in front of the camera.
        Spawner(1, new Vector3(0, 0, 25), new Vector3(-6, 0, 18), new Vector3(6, 0, 22));
        AdManager();
        return player;
    }
}
