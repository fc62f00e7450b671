/*
 * Exercises the player's body on a TPSA_PlayerController. It drives the controller through key
 * presses, input axes and Engine frames, then reads its Animator parameters, health, health bar,
 * collider and transform. Most tests start from Armed, which adds ground unless asked not to, a
 * player bound to a main camera, and a raycast bullet weapon with id 1. Box places a wall or jump
 * obstacle just ahead of the player along +z, and Press holds a key for a single frame. Some steps
 * fire only part way into an animation state, so the test plays that state directly and advances
 * time with Engine.Run.
 */
using UnityEngine;
using Xunit;

/// <summary>The player's body: heal, damage and death, move, cover, roll, vault.</summary>
public class PlayerBodyTests : SceneTest
{
    /// <summary>
    /// Ground is made before the player, so passing false leaves the player airborne from its first
    /// frame.
    /// </summary>
    static TPSA_PlayerController Armed(bool ground = true)
    {
        if (ground) LevelScene.Ground();
        TPSA_PlayerController player = LevelScene.Player(LevelScene.MainCamera());
        LevelScene.AddWeapon(player, 1, TPSA_FireType.Type.Raycast, TPSA_BulletType.Type.Bullet);
        return player;
    }

    /// <summary>A box in front of the player (who stands at the origin facing +z).</summary>
    static BoxCollider Box(float x, float height, float width = 6)
    {
        BoxCollider box = LevelScene.Make("Wall", Vector3.zero).AddComponent<BoxCollider>();
        // The centre is lifted by half the height, so the base rests at y 0, and the near face
        // sits at z 0.85 - 0.5 = 0.35. A 6-wide box at x -2.5 spans x -5.5 to 0.5, so it ends just
        // to the player's right.
        box.center = new Vector3(x, height / 2, 0.85f);
        box.size = new Vector3(width, height, 1);
        return box;
    }

    /// <summary>
    /// The key is released after one Engine frame. Callers assert straight after the call, with no
    /// further frame.
    /// </summary>
    static void Press(KeyCode key)
    {
        Input.PressKey(key);
        Engine.Frame();
        Input.ReleaseKey(key);
    }

    [Fact]
    public void GRaisesHealAndPast53PercentOfTheHealStateABandageRestoresHalfOfMaxHealth()
    {
        TPSA_PlayerController player = Armed();
        // Health is lowered before the first frame, so the G press already sees lost health.
        player.Health = 30;
        Engine.Frame();
        Press(KeyCode.G);
        Engine.Frame();
        Assert.True(player.PAnimator.GetBool("Heal"));
        // The heal state is played directly on animator layer 2, so the test controls how far into
        // it time has run.
        player.PAnimator.Play("Heal", 2);
        // At 0.5 s health is still 30, so the bandage has not applied yet. By 1.5 s it has added
        // 50, giving 80, and the bar reads 80 / 100 = 0.8.
        Engine.Run(0.5f);
        Assert.Equal(30f, player.Health);
        Engine.Run(1f);
        Assert.Equal(80f, player.Health);
        Assert.Equal(0.8f, player.HealthBar.sliderValue, 4);
        Assert.Equal(1, player.Bandages);
        Assert.False(player.PAnimator.GetBool("Heal"));
    }

    /// <summary>
    /// Rows: full health with bandages raises no heal, and no bandages raises no heal. 70 with
    /// bandages heals but stops at 100 rather than 120.
    /// </summary>
    [Theory]
    [InlineData(100f, 2, 100f)]
    [InlineData(30f, 0, 30f)]
    [InlineData(70f, 2, 100f)]
    public void HealingNeedsABandageAndLostHealthAndIsCappedAtMaxHealth(float health, int bandages, float after)
    {
        TPSA_PlayerController player = Armed();
        player.Health = health;
        player.Bandages = bandages;
        Engine.Frame();
        Press(KeyCode.G);
        Engine.Frame();
        bool heals = player.PAnimator.GetBool("Heal");
        // A heal is expected exactly when the row's final health differs from its starting health.
        Assert.Equal(after != health, heals);
        if (heals)
        {
            player.PAnimator.Play("Heal", 2);
            // The test relies on 0.6 s into the played state being past the point where the
            // bandage applies.
            Engine.Run(0.6f);
        }
        Assert.Equal(after, player.Health);
    }

    [Fact]
    public void DamageLowersHealthAndTheBarWithAHurtSoundNotInHitAndDeathLeavesAPosedRagdoll()
    {
        // The full level is built here because the death sound is read from the PlayerHealth
        // object's AudioSource.
        TPSA_PlayerController player = LevelScene.Build();
        AudioSource death = GameObject.Find("PlayerHealth").GetComponent<AudioSource>();
        Engine.Frame();
        player.ReceiveDamage(new TPSA_Damage { Damage = 30 });
        Assert.Equal(70f, player.Health);
        Assert.Equal(0.7f, player.HealthBar.sliderValue, 4);
        Assert.Equal(1, player.GetComponent<AudioSource>().playCount);

        // While the Hit state plays, further damage is ignored, so health stays at 70.
        player.PAnimator.Play("Hit");
        player.ReceiveDamage(new TPSA_Damage { Damage = 30 });
        Assert.Equal(70f, player.Health);

        player.PAnimator.Play("Idle");
        // 70 damage from 70 health reaches zero. The player object is deactivated, and a RagDoll
        // clone appears with its Hips and Head at exact positions.
        player.ReceiveDamage(new TPSA_Damage { Damage = 70 });
        Assert.False(player.gameObject.activeSelf);
        Transform ragdoll = GameObject.Find("RagDoll(Clone)").transform;
        Assert.True(ragdoll.Find("Hips").position == new Vector3(0, 1, 0));
        Assert.True(ragdoll.Find("Head").position == new Vector3(0, 1.7f, 0));
        // The death sound is counted only after half a second, so it need not play during the
        // damage call.
        Engine.Run(0.5f);
        Assert.Equal(1, death.playCount);
    }

    [Fact]
    public void AxesFeedTheAnimatorSitCrouchesGravityFallsThenLandsAndTheBodyTurnsWithAimX()
    {
        // No ground yet, so gravity pulls the player down and Fall is raised in the first 0.05 s.
        TPSA_PlayerController player = Armed(false);
        Animator a = player.GetComponent<Animator>();
        // Mouse X with no movement axes raises Turn with a positive rate.
        Input.SetAxis("Mouse X", 1);
        Engine.Run(0.05f);
        Assert.True(a.GetBool("Turn"));
        Assert.True(a.GetFloat("TurnRate") > 0);
        Assert.True(a.GetBool("Fall"));
        Assert.True(player.GetComponent<Rigidbody>().velocity.y < 0);

        // Once movement axes are non-zero, Turn clears and each axis sign passes to its speed
        // parameter.
        Input.SetAxis("Vertical", 1);
        Input.SetAxis("Horizontal", -1);
        Engine.Frame();
        Assert.False(a.GetBool("Turn"));
        Assert.True(a.GetFloat("VerticalSpeed") > 0);
        Assert.True(a.GetFloat("HorizontalSpeed") < 0);

        // Ground added mid-fall ends Fall and raises Land. Land clears once the Land state is
        // entered.
        LevelScene.Ground();
        Engine.Run(0.1f);
        Assert.False(a.GetBool("Fall"));
        Assert.True(a.GetBool("Land"));
        a.Play("Land");
        Engine.Run(0.05f);
        Assert.False(a.GetBool("Land"));

        // Sit toggles crouching, and PCollider is disabled only while crouched.
        player.Sit();
        Engine.Run(0.05f);
        Assert.True(player.IsCrouched);
        Assert.False(player.PCollider.enabled);
        player.Sit();
        Engine.Run(0.05f);
        Assert.False(player.IsCrouched);
        Assert.True(player.PCollider.enabled);

        // Mouse X has stayed at 1 throughout, so AimX has grown past 10. The body's yaw is -0.8
        // times AimX; for example, AimX 20 gives a yaw of -16 degrees.
        float aimX = player.PCamera.AimX;
        Assert.True(aimX > 10);
        Vector3 expected = Quaternion.Euler(0, -0.8f * aimX, 0) * Vector3.forward;
        Assert.True((player.transform.forward - expected).magnitude < 1e-3f);
        // With zero health, AimX stops changing between frames even though Mouse X is still held.
        player.Health = 0;
        Engine.Frame();
        aimX = player.PCamera.AimX;
        Engine.Frame();
        Assert.Equal(aimX, player.PCamera.AimX);
    }

    [Fact]
    public void XAtAWallTakesCoverWhichSLeavesAndAtAnEdgeWLeaves()
    {
        TPSA_PlayerController player = Armed();
        BoxCollider wall = Box(0, 3);
        // Raising the centre z by 0.2 moves the near face to 0.55. That is too far for X to take
        // cover, so the wall is moved back to 0.35 before the second X.
        wall.center += new Vector3(0, 0, 0.2f);
        Animator a = player.GetComponent<Animator>();
        Engine.Frame();
        Press(KeyCode.X);
        Assert.False(player.IsInCover);
        wall.center = new Vector3(0, 1.5f, 0.85f);
        Press(KeyCode.X);
        Assert.True(a.GetBool("StartCover"));
        Assert.True(a.GetBool("InCover"));
        // A wall across the player gives CoverSide 0. Here W, toward the wall, keeps cover and S
        // leaves it.
        Assert.Equal(0, a.GetInteger("CoverSide"));
        Press(KeyCode.W);
        Assert.True(player.IsInCover);
        Press(KeyCode.S);
        Assert.False(a.GetBool("InCover"));

        a.Play("Cover");
        Engine.Run(0.2f);
        // At x -2.5 the wall ends at x 0.5, just past the player's right. This edge gives
        // CoverSide 1, and now S keeps cover while W leaves it.
        wall.center = new Vector3(-2.5f, 1.5f, 0.85f);
        Press(KeyCode.X);
        Assert.Equal(1, a.GetInteger("CoverSide"));
        Press(KeyCode.S);
        Assert.True(player.IsInCover);
        Press(KeyCode.W);
        Assert.False(player.IsInCover);
        Assert.False(a.GetBool("InCover"));
    }

    /// <summary>
    /// Rows: pushing right at a wall ending just right of the player gives side 1, and pushing left
    /// at the mirrored wall gives -1. A push of 0.05 counts as no side, giving 0.
    /// </summary>
    [Theory]
    [InlineData(1f, -2.5f, 1)]
    [InlineData(-1f, 2.5f, -1)]
    [InlineData(0.05f, -2.5f, 0)]
    public void SpaceAtACoverEdgeEvadesAndRollsToTheSidePushed(float horizontal, float wallX, int side)
    {
        TPSA_PlayerController player = Armed();
        Box(wallX, 3);
        Engine.Frame();
        Press(KeyCode.X);
        Input.SetAxis("Horizontal", horizontal);
        Engine.Run(0.3f);
        Assert.True(player.IsInCover);
        Press(KeyCode.Space);
        Assert.False(player.IsInCover);
        // Space leaves cover and sets the same side on both EvadeSide and RollSide.
        Assert.Equal(side, player.PAnimator.GetInteger("EvadeSide"));
        Assert.Equal(side, player.PAnimator.GetInteger("RollSide"));
    }

    [Fact]
    public void SpaceRaisesRollToTheSidePushedUntilTheRollStateIsEntered()
    {
        TPSA_PlayerController player = Armed();
        // The axis is set before Space, so RollSide records -1. Roll stays raised until the Roll
        // state is entered.
        Input.SetAxis("Horizontal", -1);
        Engine.Run(0.1f);
        Press(KeyCode.Space);
        Assert.True(player.PAnimator.GetBool("Roll"));
        Assert.Equal(-1, player.PAnimator.GetInteger("RollSide"));
        player.PAnimator.Play("Roll");
        Engine.Frame();
        Assert.False(player.PAnimator.GetBool("Roll"));
    }

    [Fact]
    public void EAtAJumpObjectVaultsEasingUpWithTheColliderShrunkUntil60Percent()
    {
        TPSA_PlayerController player = Armed();
        // A 1-high box marked JumpOver is low enough for E to start a vault.
        Box(0, 1).gameObject.AddComponent<TPSA_JumpObject>().JumpType = TPSA_Jump.Type.JumpOver;
        Animator a = player.GetComponent<Animator>();
        Engine.Frame();
        Press(KeyCode.E);
        Assert.True(a.GetBool("JumpOver"));
        a.Play("Jump");
        Engine.Run(0.05f);
        Assert.False(a.GetBool("JumpOver"));
        // Entering Jump clears JumpOver and shrinks the collider height to 0.15. By 0.65 s it is
        // back to 2, with the player raised between 0.2 and 0.8.
        Assert.Equal(0.15f, player.PCollider.height);
        Engine.Run(0.6f);
        Assert.Equal(2f, player.PCollider.height);
        float y = player.transform.position.y;
        Assert.True(y > 0.2f && y < 0.8f);
    }

    /// <summary>
    /// Rows pair JumpType with box height. A 1-high box allows JumpOver or StepUp as marked, and
    /// JumpOver is refused at 2.5. JumpWall is allowed at 2.5 but refused at 1 and at 4.
    /// </summary>
    [Theory]
    [InlineData(TPSA_Jump.Type.JumpOver, 1f, "JumpOver")]
    [InlineData(TPSA_Jump.Type.StepUp, 1f, "StepUp")]
    [InlineData(TPSA_Jump.Type.JumpOver, 2.5f, null)]
    [InlineData(TPSA_Jump.Type.JumpWall, 2.5f, "JumpWall")]
    [InlineData(TPSA_Jump.Type.JumpWall, 1f, null)]
    [InlineData(TPSA_Jump.Type.JumpWall, 4f, null)]
    public void TheHeadAndTopRaysDecideWhichJumpAnObstacleAllows(TPSA_Jump.Type type, float height, string raised)
    {
        TPSA_PlayerController player = Armed();
        Box(0, height).gameObject.AddComponent<TPSA_JumpObject>().JumpType = type;
        Engine.Frame();
        Press(KeyCode.E);
        // Exactly the row's flag is raised, or none of the three when raised is null.
        foreach (string name in new[] { "JumpOver", "StepUp", "JumpWall" })
            Assert.Equal(name == raised, player.PAnimator.GetBool(name));
    }

    [Fact]
    public void AVaultTurnsThePlayerSquareToTheObstacle()
    {
        TPSA_PlayerController player = Armed();
        player.PCamera.AimX = -112.5f;
        // The wall is centred 0.85 along +x, 1 deep toward the player and 6 long along z, so a
        // square vault faces +x.
        BoxCollider box = LevelScene.Make("Wall", new Vector3(0.85f, 0.5f, 0)).AddComponent<BoxCollider>();
        box.size = new Vector3(1, 1, 6);
        box.gameObject.AddComponent<TPSA_JumpObject>();
        Engine.Frame();
        Press(KeyCode.E);
        Assert.True(player.PAnimator.GetBool("JumpOver"));
        Assert.True(Vector3.Angle(Vector3.right, player.transform.forward) < 1f);
    }
}
