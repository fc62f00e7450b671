using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using Fire = TPSA_FireType.Type;
using Ammo = TPSA_BulletType.Type;

/// <summary>The player's combat: shooting, reloading, picking up, melee, grenades, projectiles, the aim display, and the rules they rest on.</summary>
public class PlayerCombatTests : SceneTest
{
    /// <summary>
    /// Both fields are set by Armed and stay null until it has run.
    /// </summary>
    TPSA_PlayerController player;
    TPSA_WeaponController weapons;

    /// <summary>Records IsDeadTrue.</summary>
    class Target : MonoBehaviour
    {
        /// <summary>
        /// Becomes true when the IsDeadTrue message reaches this component, which is how the kill
        /// test sees a death.
        /// </summary>
        public bool Dead;
        void IsDeadTrue() { Dead = true; }
    }

    TPSA_WeaponConfig Armed(Fire fire, Ammo ammo)
    {
        PlayerPrefs.SetInt("GameSound", 1);
        LevelScene.Ground();
        player = LevelScene.Player(LevelScene.MainCamera());
        weapons = player.PWController;
        LevelScene.HitEffects();
        return LevelScene.AddWeapon(player, 1, fire, ammo);
    }

    /// <summary>A body with a tagged child collider, across the camera's line of sight at distance z.</summary>
    static GameObject Body(string tag, float z)
    {
        // The body stands at x 0.5 on the ground. Its limb is lifted to y 1.5 with a 1×3×1 box, so
        // the collider spans heights 0 to 3. The tag goes on the limb, not the parent.
        GameObject body = LevelScene.Make("Body", new Vector3(0.5f, 0, z));
        GameObject limb = LevelScene.Make("Limb", new Vector3(0.5f, 1.5f, z), body.transform, tag);
        limb.AddComponent<BoxCollider>().size = new Vector3(1, 3, 1);
        return limb;
    }

    /// <summary>A level enemy made from LevelScene's prefab, its post where it stands, across the camera's line of sight at distance z.</summary>
    static GameObject LevelEnemy(GameObject prefab, float z)
    {
        Vector3 post = new Vector3(0.5f, 0, z);
        // LevelScene.Spawner gets 1 and the same post before the prefab is instantiated at that
        // point.
        LevelScene.Spawner(1, post);
        return (GameObject)Object.Instantiate(prefab, post, Quaternion.identity);
    }

    static int Count(Transform parent, string name)
    {
        int n = 0;
        // Only direct children are counted, not deeper descendants.
        for (int i = 0; i < parent.childCount; i++) if (parent.GetChild(i).name == name) n++;
        return n;
    }

    [Fact]
    public void ShootKillsTheEnemyAtTheScreenCentreWithParticleAndSound()
    {
        TPSA_WeaponConfig gun = Armed(Fire.Raycast, Ammo.Bullet);
        GameObject enemy = Body("Enemy", 12);
        enemy.AddComponent<CivilEnemyHealth>();
        Target target = enemy.AddComponent<Target>();
        // 0.05 s lets the player reach the aimed state. Each shot then spends one of the raycast
        // gun's 30 rounds.
        Engine.Run(0.05f);
        Assert.True(player.IsAimed);

        player.Shoot();
        Engine.Frame();
        Assert.Equal(29, gun.BulletsLeft);
        Assert.Equal(1, Count(gun.MuzzleFlashPosition, "MuzzleFlash(Clone)"));
        // One shot sends IsDeadTrue, leaves one blood clone on the limb and plays a HitEnemy sound
        // child. The limb is destroyed a little over a second later.
        Assert.True(target.Dead);
        Assert.Equal(1, Count(enemy.transform, "BloodHit(Clone)"));
        Assert.True(enemy.transform.Find("Sound: HitEnemy").GetComponent<AudioSource>().isPlaying);
        Engine.Run(1.02f);
        Assert.True(enemy == null);
    }

    [Fact]
    public void AShotHandsTheWeaponsDamageToWhatIsNamedEnemy()
    {
        TPSA_WeaponConfig gun = Armed(Fire.Raycast, Ammo.Bullet);
        // Tagged Wall but named Enemy, the body still takes the weapon's Damage on its
        // CivilEnemyHealth.
        GameObject body = Body("Wall", 12);
        body.name = "Enemy";
        CivilEnemyHealth health = body.AddComponent<CivilEnemyHealth>();
        Engine.Run(0.05f);
        player.Shoot();
        Engine.Frame();
        Assert.Equal(100 - gun.Damage, health.currentHealth);

        // With no muzzle flash point, waiting ShootTimeout still lets a second shot land and take
        // a second Damage.
        gun.MuzzleFlashPosition = null;
        Engine.Run(gun.ShootTimeout);
        player.Shoot();
        Engine.Frame();
        Assert.Equal(100 - 2 * gun.Damage, health.currentHealth);
    }

    /// <summary>
    /// Rows: each pellet striking an Enemy counts a hit and leaves a particle, so 3 pellets give 3.
    /// A Wall gets one particle and no hit, and Untagged gets neither. The round count never
    /// depends on pellets.
    /// </summary>
    [Theory]
    [InlineData("Enemy", 1, 1, 1)]
    [InlineData("Enemy", 3, 3, 3)]
    [InlineData("Wall", 1, 0, 1)]
    [InlineData("Untagged", 1, 0, 0)]
    public void AShotSpendsOneRoundWhateverThePelletsHurtsOnlyEnemiesAndTheNextWaitsForShootTimeout(string tag, int pellets, int hits, int particles)
    {
        TPSA_WeaponConfig gun = Armed(Fire.Raycast, Ammo.Bullet);
        gun.BulletPerShot = pellets;
        GameObject body = Body(tag, 12);
        body.AddComponent<CivilEnemyHealth>();
        Engine.Run(0.05f);

        player.Shoot();
        Engine.Frame();
        // The second Shoot, one frame later, is held rather than dropped. The clip reads 29 until
        // ShootTimeout has run, then 28.
        player.Shoot();
        Engine.Frame();
        Assert.Equal(29, gun.BulletsLeft);
        Assert.Equal(hits, CivilEnemyHealth.enemyHitted);
        Assert.Equal(particles, Count(body.transform, "BloodHit(Clone)") + Count(body.transform, "Sparks(Clone)"));
        Engine.Run(gun.ShootTimeout);
        Assert.Equal(28, gun.BulletsLeft);
    }

    [Fact]
    public void FiringAnEmptyClipReloadsFromABoxElseClicksAtMostOnceASecond()
    {
        TPSA_WeaponConfig gun = Armed(Fire.Raycast, Ammo.Bullet);
        gun.BulletsLeft = 0;
        gun.BulletBoxCount = 1;
        Engine.Run(0.05f);
        // An empty clip with one box refills to 30 and uses up the box within two frames.
        player.Shoot();
        Engine.Frame();
        Engine.Frame();
        Assert.Equal(0, gun.BulletBoxCount);
        Assert.Equal(30, gun.BulletsLeft);

        gun.BulletsLeft = 0;
        var clicks = new HashSet<Transform>();
        // Shoot is called on frame 0 and then every frame from 100 to 179. Each click leaves an
        // AudioSource holding NoBulletsSound under the flash point, and distinct ones are
        // collected. One click by frame 99 and three at the end shows clicks are limited by time,
        // not by calls.
        for (int i = 0; i < 180; i++)
        {
            if (i == 0 || i >= 100) player.Shoot();
            Engine.Frame();
            foreach (AudioSource source in gun.MuzzleFlashPosition.GetComponentsInChildren<AudioSource>())
                if (source.clip == gun.NoBulletsSound) clicks.Add(source.transform);
            if (i == 99) Assert.Single(clicks);
        }
        Assert.Equal(3, clicks.Count);
        Assert.Equal(0, gun.BulletsLeft);
        Assert.Equal(0, gun.BulletBoxCount);
    }

    /// <summary>
    /// Weapon id 2 starts unowned. A Down weapon pick grants and selects it. An Up bullet-box pick
    /// leaves the rifle with 5 boxes and the knife with 2.
    /// </summary>
    [Theory]
    [InlineData(TPSA_PickPosition.Position.Down, TPSA_Object.Type.Weapon)]
    [InlineData(TPSA_PickPosition.Position.Up, TPSA_Object.Type.BulletBox)]
    public void EInsideAPickObjectsTriggerPicksItUpPast42PercentOfThePickObjectState(TPSA_PickPosition.Position position, TPSA_Object.Type type)
    {
        TPSA_WeaponConfig rifle = Armed(Fire.Raycast, Ammo.Bullet);
        TPSA_WeaponConfig knife = LevelScene.AddWeapon(player, 2, Fire.Raycast, Ammo.Melee);
        knife.HasWeapon = false;
        GameObject item = LevelScene.Make("Item", new Vector3(0, 1, 0.5f));
        item.AddComponent<BoxCollider>().isTrigger = true;
        TPSA_PickObject pick = item.AddComponent<TPSA_PickObject>();
        pick.PickPosition = position;
        pick.type = type;
        pick.WeaponId = 2;
        pick.Quantity = 4;
        pick.BulletType = Ammo.Bullet;
        Engine.Run(0.05f);
        Assert.True(player.CanPickup);

        // E is pressed without being released, and Pick plus the position name is raised.
        Input.PressKey(KeyCode.E);
        Engine.Frame();
        Assert.True(player.PAnimator.GetBool("Pick" + position));
        player.PAnimator.Play("PickObject", 0);
        // 0.4 s into PickObject the item still exists, and by 0.5 s it has been taken.
        Engine.Run(0.4f);
        Assert.True(item != null);
        Engine.Run(0.1f);
        Assert.True(item == null);
        if (type == TPSA_Object.Type.Weapon)
        {
            Assert.True(knife.HasWeapon);
            Assert.Same(knife, weapons.CurrentSelectedWeapon);
            Assert.Equal(2, player.WeaponId);
        }
        else
        {
            Assert.Equal(5, rifle.BulletBoxCount);
            Assert.Equal(2, knife.BulletBoxCount);
        }
    }

    [Fact]
    public void MeleeHitDuringTheAttackTakesTheWeaponsDamageFromTheLevelEnemyStruck()
    {
        // Damage 50 takes a 100-health enemy to 50 with one hit and kills it with a second.
        Armed(Fire.Raycast, Ammo.Melee).Damage = 50;
        GameObject enemy = LevelEnemy(LevelScene.Rifleman(), 1);
        Engine.Run(0.05f);
        // a soldier that crouches first stands once its crouch is over
        Assert.True(RunUntil(() => enemy.collider.enabled, 5));
        Assert.False(player.IsAimed);
        RaycastHit hit;
        // A ray from in front of the player strikes the enemy, giving the RaycastHit passed to
        // each melee hit.
        Assert.True(Physics.Raycast(new Vector3(0.5f, 1.5f, 0), Vector3.forward, out hit));

        CivilEnemyHealth health = enemy.GetComponent<CivilEnemyHealth>();
        // Outside an attack a melee hit changes nothing. Shoot starts the attack, and each hit
        // during it takes 50 and leaves blood.
        player.HitEnemyWithMelee(enemy, hit);
        Assert.Equal(100, health.currentHealth);
        player.Shoot();
        Engine.Frame();
        Assert.True(player.IsAttacking);
        player.HitEnemyWithMelee(enemy, hit);
        Assert.Equal(50, health.currentHealth);
        Assert.Equal(1, Count(enemy.transform, "BloodHit(Clone)"));
        player.HitEnemyWithMelee(enemy, hit);
        Assert.True(enemy.GetComponent<EnemyMovement>().isDead);
        // The attack ends one frame after the kill, and the enemy object is gone a little over a
        // second later.
        Engine.Frame();
        Assert.False(player.IsAttacking);
        Engine.Run(1.02f);
        Assert.True(enemy == null);
    }

    [Fact]
    public void AGrenadeShowsItsArcCutAtTheGroundAndIsThrown009SecondsAfterFire()
    {
        // a grenade has no flash point to play its throw sound at
        Armed(Fire.Trajectory, Ammo.Grenade).MuzzleFlashPosition = null;
        Engine.Run(0.05f);
        // A trajectory grenade is held rather than aimed, and the PredictionLine is shown.
        Assert.True(player.IsHoldingGrenade);
        Assert.False(player.IsAimed);
        LineRenderer line = player.PredictionLine;
        Assert.True(line.enabled);
        // The arc aims 1.8 beyond the aim target on each axis, with lob 0.75 and gravity -9.8.
        // GetStartingVelocity must equal GetTrajectoryVelocity for those inputs.
        Vector3 target = player.PCamera.AimTarget.position + new Vector3(1.8f, 1.8f, 1.8f);
        Vector3 velocity = player.GetStartingVelocity();
        Assert.Equal(TPSA_PlayerController.GetTrajectoryVelocity(player.PCamera.LookAt.position, target, 0.75f, new Vector3(0, -9.8f, 0)), velocity);
        // The line starts at LookAt, has 40 to 179 points and ends at y 0. One of its points
        // passes within 0.2 of the target.
        Assert.Equal(player.PCamera.LookAt.position, line.GetPosition(0));
        Assert.InRange(line.positionCount, 40, 179);
        Assert.Equal(0, line.GetPosition(line.positionCount - 1).y, 3);
        float nearest = float.MaxValue;
        for (int i = 0; i < line.positionCount; i++) nearest = Mathf.Min(nearest, Vector3.Distance(line.GetPosition(i), target));
        Assert.True(nearest < 0.2f, "nearest " + nearest);

        // Shoot starts the attack. No projectile exists at 0.05 s, but one does by 0.1 s, carrying
        // the starting velocity and 30 damage.
        player.Shoot();
        Engine.Frame();
        Assert.True(player.IsAttacking);
        Engine.Run(0.05f);
        Assert.Null(GameObject.Find("Projectile(Clone)"));
        Engine.Run(0.05f);
        GameObject grenade = GameObject.Find("Projectile(Clone)");
        Assert.Equal(velocity, grenade.rigidbody.velocity);
        Assert.Equal(30, grenade.GetComponent<TPSA_PhysicsFireObject>().DamageInformation.Damage);
    }

    [Theory]
    [InlineData(0.1f)]
    [InlineData(0.75f)]
    [InlineData(1.5f)]
    public void TheArcReachesTheAimTargetAfterLobTimesStepsASecond(float lob)
    {
        // 50 fixed steps of 0.02 s a second
        Vector3 start = new Vector3(0, 1.6f, 0), target = new Vector3(2, 4, 9), gravity = new Vector3(0, -9.8f, 0);
        Vector3 velocity = TPSA_PlayerController.GetTrajectoryVelocity(start, target, lob, gravity);
        // GetTrajectoryPoint is private, so it is invoked by reflection on a bare component. After
        // lob × 50 steps it must land within 0.01 of the target; for example, lob 0.75 gives 37.5
        // steps.
        MethodInfo point = typeof(TPSA_PlayerController).GetMethod("GetTrajectoryPoint", BindingFlags.Instance | BindingFlags.NonPublic);
        var reached = (Vector3)point.Invoke(new GameObject().AddComponent<TPSA_PlayerController>(), new object[] { start, velocity, lob * 50, 1f, gravity });
        Assert.True(Vector3.Distance(target, reached) < 0.01f, reached.ToString());
    }

    [Fact]
    public void APhysicsProjectileIsPushedEachStepAndTakesItsDamageFromTheLevelEnemyItStrikes()
    {
        TPSA_WeaponConfig gun = Armed(Fire.Physics, Ammo.Bullet);
        GameObject enemy = LevelEnemy(LevelScene.Terrorist(), 20);
        Engine.Run(0.05f);
        player.Shoot();
        Engine.Frame();
        GameObject shot = GameObject.Find("Projectile(Clone)");
        // The physics bullet's rigidbody is not kinematic, so the pushes move it.
        Assert.False(shot.rigidbody.isKinematic);
        Engine.Run(0.2f);
        // ten physics steps of (Power + 1..49) * 0.02
        Assert.InRange(shot.rigidbody.velocity.z, 10 * 11 * 0.02f, 10 * 59 * 0.02f);

        // The collision is delivered by message rather than simulated. The enemy loses the
        // weapon's Damage, and DamageInformation records the struck collider.
        shot.SendMessage("OnCollisionEnter", new Collision(enemy.collider));
        Assert.Equal(100 - gun.Damage, enemy.GetComponent<CivilEnemyHealth>().currentHealth);
        Assert.Same(enemy.collider, shot.GetComponent<TPSA_PhysicsFireObject>().DamageInformation.collider);
    }

    [Fact]
    public void TheCrosshairEasesIsDrawnCentredAtHalfAlphaAndCanAimTogglesTheScope()
    {
        TPSA_WeaponConfig gun = Armed(Fire.Raycast, Ammo.Bullet);
        gun.Crosshair = new Texture2D(8, 8);
        gun.UseScope = true;
        gun.Scope = LevelScene.Make("ScopeWindow", Vector3.zero);
        gun.Scope.SetActive(false);
        weapons.ScopeTexture = gun.Scope;
        // A second weapon, id 2, lets Alpha2 switch away later in the test.
        LevelScene.AddWeapon(player, 2, Fire.Raycast, Ammo.Bullet);
        Engine.Run(0.5f);
        // After 0.5 s the crosshair has eased to 80 and is drawn once at half alpha, centred: 920
        // = (1920 - 80) / 2 and 500 = (1080 - 80) / 2.
        Assert.Equal(80, weapons.crosshairCurretSize, 1);
        var drawn = Assert.Single(GUI.Drawn);
        Assert.Same(gun.Crosshair, drawn.image);
        Assert.Equal(0.5f, drawn.color.a);
        Assert.Equal(new Rect(920, 500, 80, 80), drawn.position);
        player.Shoot();
        Engine.Frame();
        Assert.True(weapons.crosshairCurretSize > 80);

        // CanAim toggles the scope. Scoped, the field of view is 8, the scope object is active and
        // no crosshair is drawn. Unscoped, it returns to 60 and the crosshair is drawn again.
        player.CanAim();
        Engine.Frame();
        Assert.Equal(8, player.PCamera.CameraObject.fieldOfView);
        Assert.True(gun.Scope.activeSelf);
        Assert.Empty(GUI.Drawn);
        player.CanAim();
        Engine.Frame();
        Assert.Equal(60, player.PCamera.CameraObject.fieldOfView);
        Assert.False(gun.Scope.activeSelf);
        Assert.Single(GUI.Drawn);

        player.CanAim();
        Engine.Frame();
        Assert.True(gun.Scope.activeSelf);
        // Switching weapons with Alpha2 while scoped deactivates the scope.
        Input.PressKey(KeyCode.Alpha2);
        Engine.Frame();
        Assert.Equal(2, player.WeaponId);
        Assert.False(gun.Scope.activeSelf);
    }

    /// <summary>
    /// Rows: a Wall at distance 2 holds fire, sets ReachMinimumDistance and CantAim, and spends no
    /// round. An Untagged object at 2, or a Wall at 6, lets the shot through.
    /// </summary>
    [Theory]
    [InlineData("Wall", 2, true)]
    [InlineData("Untagged", 2, false)]
    [InlineData("Wall", 6, false)]
    public void ATaggedObjectNearerThanMinimumDistanceToAimHoldsFire(string tag, float z, bool held)
    {
        TPSA_WeaponConfig gun = Armed(Fire.Raycast, Ammo.Bullet);
        Body(tag, z);
        Engine.Run(0.05f);
        player.Shoot();
        Engine.Frame();
        Assert.Equal(held, weapons.ReachMinimumDistance);
        Assert.Equal(held, player.PAnimator.GetBool("CantAim"));
        Assert.Equal(held ? 30 : 29, gun.BulletsLeft);
    }
}
