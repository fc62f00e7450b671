using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The enemies as the spawner makes them, their health and their shots.</summary>
public class EnemyTests : SceneTest
{
    /// <summary>
    /// Spawn's default position (6, 0, 30) is 8 units behind this point on z.
    /// </summary>
    static readonly Vector3 Point = new Vector3(6, 0, 22); // the spawn point that Build's spawner hands out first

    /// <summary>
    /// Names ending in " standing" give the enemies that hold their spawn point. The others run to
    /// a point handed out by the spawner.
    /// </summary>
    static GameObject Prefab(string name)
    {
        if (name == "Marine_Troop_rifle") return LevelScene.Rifleman();
        if (name == "Terror_L1") return LevelScene.Terrorist();
        if (name.StartsWith("Terror")) return LevelScene.EnemyPrefab<CivilEnemyMoveStanding>(name, "Shot_Rifle", "Down", "Death");
        return LevelScene.EnemyPrefab<EnemyMovementStanding>(name, "Fire_standing", "Fire_squat", "Daying_on_back");
    }

    static GameObject Spawn(GameObject prefab, float x = 6, float z = 30)
    {
        return (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, 0, z), Quaternion.identity);
    }

    /// <summary>
    /// A shot is seen through the bullet effect clone it leaves in the scene.
    /// </summary>
    static bool Shot() { return GameObject.Find("BulletEffect(Clone)") != null; }

    /// <summary>IsDeadTrue: the death clip plays and the death sound is played once.</summary>
    static void DiesOnce(GameObject enemy, string clip)
    {
        int plays = enemy.audio.playCount;
        enemy.SendMessage("IsDeadTrue");
        Engine.Frame();
        Assert.True(enemy.animation.IsPlaying(clip));
        Assert.Equal("EnemyDeath", enemy.audio.clip.name);
        // Three seconds must pass with exactly one more sound, so the death sound is not repeated.
        Engine.Run(3);
        Assert.Equal(plays + 1, enemy.audio.playCount);
    }

    [Theory]
    [InlineData("Marine_Troop_rifle", "Run", "Fire_standing", "Fire_squat", "Daying_on_back")]
    [InlineData("Marine_Troop_gun", "MG_run", "MG_TwoHhands_shooting_staying", "MG_TwoHands_shooting_squat", "MG_Die_on_belt")]
    public void SoldierRunsToItsPointFacingThePlayerThenFiresStandingAndCrouchesByTurns(string name, string run, string stand, string squat, string death)
    {
        LevelScene.Build();
        GameObject soldier = Spawn(LevelScene.EnemyPrefab<EnemyMovement>(name, run, stand, squat, death));
        Engine.Frame();
        Assert.True(soldier.animation.IsPlaying(run));
        Assert.Equal(Point, soldier.GetComponent<EnemyMovement>().endPos.transform.position);

        // On arrival the soldier must stand within 0.1 of the point and face the player at the
        // origin, with dot > 0.999. Its fire sound plays, but the bullet effect only shows one
        // frame later.
        Assert.True(RunUntil(() => soldier.animation.IsPlaying(stand), 10));
        Assert.True(Vector3.Distance(Point, soldier.transform.position) <= 0.1f);
        Assert.True(Vector3.Dot(soldier.transform.forward, -soldier.transform.position.normalized) > 0.999f);
        Assert.Equal(1, soldier.audio.playCount);
        Assert.False(Shot());
        Engine.Frame();
        Assert.True(Shot());

        Assert.True(RunUntil(() => soldier.animation.IsPlaying(squat), 10));
        // Crouching turns the collider off, so the soldier cannot be hit, and standing up again
        // turns it back on with a second shot.
        Assert.False(soldier.collider.enabled);
        Assert.True(RunUntil(() => soldier.animation.IsPlaying(stand), 10));
        Assert.True(soldier.collider.enabled);
        Assert.Equal(2, soldier.audio.playCount);
        DiesOnce(soldier, death);
    }

    [Fact]
    public void StandingSoldierHoldsItsSpawnPointFiresStandingAndCrouchesByTurns()
    {
        LevelScene.Build();
        GameObject soldier = Spawn(Prefab("Marine_Troop_rifle standing"), -3, 15);
        Engine.Run(0.05f);
        Assert.True(soldier.animation.IsPlaying("Fire_standing"));
        Assert.Equal(1, soldier.audio.playCount);
        Assert.True(Shot());

        // Moving a standing enemy is undone: it returns to its spawn point by the time it
        // crouches.
        soldier.transform.position = Vector3.zero;
        Assert.True(RunUntil(() => soldier.animation.IsPlaying("Fire_squat"), 6));
        Assert.Equal(new Vector3(-3, 0, 15), soldier.transform.position);
        Assert.False(soldier.collider.enabled);
        Assert.True(RunUntil(() => soldier.audio.playCount == 2, 3));
        Assert.True(soldier.collider.enabled);
        DiesOnce(soldier, "Daying_on_back");
    }

    [Fact]
    public void TerroristFiresOnlyAfterThePlayersFirstShotOneVolleyPer2Seconds()
    {
        TPSA_PlayerController player = LevelScene.Build();
        GameObject terrorist = Spawn(LevelScene.Terrorist());
        var move = terrorist.GetComponent<CivilEnemymovement>();
        Engine.Frame();
        Assert.True(terrorist.animation.IsPlaying("Run"));
        Assert.True(RunUntil(() => move.standing && !move.running, 15));
        Assert.True(Vector3.Distance(Point, terrorist.transform.position) <= 0.1f);
        Assert.True(RunUntil(() => move.sitting && terrorist.animation.IsPlaying("Down"), 10));
        Assert.False(terrorist.collider.enabled);
        // Before the player's first shot the terrorist stays silent and fires nothing.
        Assert.Equal(0, terrorist.audio.playCount);
        Assert.False(Shot());

        player.Shoot();
        Assert.True(RunUntil(() => terrorist.audio.playCount == 1, 10));
        Assert.True(player.StartShoting);
        float first = Time.realtimeSinceStartup;
        Assert.True(terrorist.collider.enabled);
        Assert.True(terrorist.animation.IsPlaying("Shot_Rifle"));
        Assert.True(Shot());
        Assert.True(RunUntil(() => terrorist.audio.playCount == 2, 3));
        // Volleys are 2 real seconds apart, with 0.05 s of slack.
        Assert.InRange(Time.realtimeSinceStartup - first, 2f, 2.05f);
        DiesOnce(terrorist, "Death");
    }

    [Fact]
    public void StandingTerroristHoldsItsPointAndFiresOnlyOnceThePlayerHasShot()
    {
        TPSA_PlayerController player = LevelScene.Build();
        GameObject terrorist = Spawn(Prefab("Terror_L1 standing"), -3, 15);
        Engine.Frame();
        terrorist.transform.position = Vector3.zero;
        Assert.True(RunUntil(() => terrorist.animation.IsPlaying("Down"), 6));
        Assert.Equal(new Vector3(-3, 0, 15), terrorist.transform.position);
        Assert.False(terrorist.collider.enabled);
        Assert.Equal(0, terrorist.audio.playCount);
        Assert.False(Shot());

        player.Shoot();
        Assert.True(RunUntil(() => terrorist.audio.playCount == 1, 6));
        Assert.True(terrorist.collider.enabled);
        Assert.True(Shot());
        DiesOnce(terrorist, "Death");
    }

    [Theory]
    [InlineData("Marine_Troop_rifle standing", 4, true)]
    [InlineData("Marine_Troop_rifle standing", 13, true)]
    [InlineData("Marine_Troop_rifle standing", 12, false)]
    [InlineData("Terror_L1 standing", 14, true)]
    [InlineData("Terror_L1 standing", 15, false)]
    public void ACrouchedStandingEnemyIsHittableOnlyAtIndex4_13Or14(string name, int index, bool hittable)
    {
        // A crouched standing enemy keeps its collider only at the listed index (4 or 13 for the
        // soldier, 14 for the terrorist), and every other index hides it.
        LevelScene.Build();
        GameObject enemy = Spawn(Prefab(name));
        PlayerMovement.index = index;
        Assert.True(RunUntil(() => enemy.animation.IsPlaying(name.StartsWith("Terror") ? "Down" : "Fire_squat"), 6));
        Assert.Equal(hittable, enemy.collider.enabled);
    }

    [Theory]
    [InlineData("Marine_Troop_rifle", 0.9f, true)]
    [InlineData("Marine_Troop_rifle", 0.75f, false)]
    [InlineData("Marine_Troop_rifle standing", 0.75f, true)]
    [InlineData("Terror_L1", 0.9f, true)]
    [InlineData("Terror_L1 standing", 0.75f, true)]
    [InlineData("Terror_L1 standing", 0.8f, false)]
    public void OnlyTheExactTimeScalesSilenceAnEnemy(string name, float scale, bool silenced)
    {
        LevelScene.Build();
        GameObject enemy = Spawn(Prefab(name));
        Engine.Frame();
        enemy.SendMessage("IsDeadTrue");
        Engine.Frame();
        Assert.True(enemy.audio.isPlaying);
        Time.timeScale = scale;
        Engine.Frame();
        Assert.Equal(!silenced, enemy.audio.isPlaying);
    }

    [Fact]
    public void DamageTakesHealthDownAndAt0TheEnemyDiesAndIsDestroyedASecondLater()
    {
        LevelScene.Build();
        GameObject prefab = LevelScene.Terrorist();
        prefab.AddComponent<Detection>();
        GameObject enemy = Spawn(prefab);
        Engine.Frame();
        var health = enemy.GetComponent<CivilEnemyHealth>();
        // Detection's private enemyhealth field must point at this enemy's own CivilEnemyHealth,
        // which is read through reflection.
        Assert.Same(health, typeof(Detection).GetField("enemyhealth", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(enemy.GetComponent<Detection>()));

        enemy.SendMessage("GetDamage", 60f);
        // A copy spawned from the same prefab after the damage still has 100, so the 60 taken is
        // not shared through the prefab.
        GameObject other = Spawn(prefab, -6);
        Assert.Equal(40f, health.currentHealth);
        Assert.Equal(100f, other.GetComponent<CivilEnemyHealth>().currentHealth);
        Assert.False(enemy.GetComponent<CivilEnemymovement>().isDead);
        // 100 − 60 − 40 = 0, and the enemy dies at exactly zero.
        enemy.SendMessage("GetDamage", 40f);
        Assert.True(enemy.GetComponent<CivilEnemymovement>().isDead);
        // Destruction comes between 0.95 and 1.05 seconds after death.
        Engine.Run(0.95f);
        Assert.True(enemy);
        Engine.Run(0.1f);
        Assert.False(enemy);
    }

    [Fact]
    public void BulletEffectFliesToAbovePlayerUnlessTimeIsScaledAndBulletGoesForwardFor2RealSeconds()
    {
        GameObject target = LevelScene.Make("Player", Vector3.zero);
        GameObject effect = LevelScene.Make("BulletEffect", new Vector3(0, 1.5f, 20));
        effect.AddComponent<EffectMove>();
        GameObject bullet = LevelScene.Make("Bullet", Vector3.zero);
        bullet.transform.rotation = Quaternion.Euler(0, 90, 0);
        bullet.AddComponent<Bullet>();
        Engine.Frame();
        effect.SendMessage("MoveEffect", target);

        // At a time scale other than 1 the effect does not move at all.
        Time.timeScale = 0.5f;
        Engine.Run(1.95f);
        Assert.Equal(new Vector3(0, 1.5f, 20), effect.transform.position);
        Assert.True(bullet);
        // The expected x is (1 + 0.5 × 117) × 0.8 / 60 ≈ 0.793.
        Assert.Equal((1 + 0.5f * 117) * 0.8f / 60, bullet.transform.position.x, 3);
        // The bullet lives 2 real seconds even at half speed: it is still there at 1.95 s and gone
        // by 2.05 s.
        Engine.Run(0.1f);
        Assert.False(bullet);

        Time.timeScale = 1f;
        Vector3 last = effect.transform.position;
        // At scale 1 the effect flies toward a spot above the player and is gone within a second.
        // Its last position is within 1.2 of (0, 1.9, 0), at a height of 1.5 to 2.
        Assert.True(RunUntil(() => { if (effect) last = effect.transform.position; return !effect; }, 1));
        Assert.True(Vector3.Distance(last, new Vector3(0, 1.9f, 0)) < 1.2f);
        Assert.InRange(last.y, 1.5f, 2f);
    }
}
