using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Weapon selection, spawn points by wave, and the example level.</summary>
public class BuildTests : SceneTest
{
    [Fact]
    public void KeysStepThroughOwnedWeaponsThenUnarmedThenTheFirstAgain()
    {
        LevelScene.Ground();
        TPSA_PlayerController player = LevelScene.Player(LevelScene.MainCamera());
        TPSA_WeaponConfig rifle = LevelScene.AddWeapon(player, 1, TPSA_FireType.Type.Raycast, TPSA_BulletType.Type.Bullet);
        TPSA_WeaponConfig knife = LevelScene.AddWeapon(player, 2, TPSA_FireType.Type.Raycast, TPSA_BulletType.Type.Melee);
        // The first frame selects the lowest owned slot, 1, and hides every other weapon.
        Engine.Frame();
        Assert.Equal(1, player.WeaponId);
        Assert.True(rifle.WeaponGM.activeSelf);
        Assert.False(knife.WeaponGM.activeSelf);

        Input.PressKey(KeyCode.Alpha2);
        Engine.Frame();
        Assert.Equal(2, player.WeaponId);
        Assert.False(rifle.WeaponGM.activeSelf);
        Assert.True(knife.WeaponGM.activeSelf);
        Assert.Same(knife.LeftHandIK, player.IKArmSolver.Target);
        Assert.Equal(knife.RightHandRotationAdjust, player.AimController.RightHandRotationAdjust);

        // From the last owned weapon the cycle goes to unarmed (id 0), then back to the first.
        player.PWController.ChangeWeapon();
        Assert.Equal(0, player.WeaponId);
        Assert.False(knife.WeaponGM.activeSelf);
        player.PWController.ChangeWeapon();
        Assert.Equal(1, player.WeaponId);

        // Pressing the key of the weapon already held puts it away: id 0 and no selected weapon.
        Input.ReleaseKey(KeyCode.Alpha2);
        Engine.Frame();
        Input.PressKey(KeyCode.Alpha1);
        Engine.Frame();
        Assert.Equal(0, player.WeaponId);
        Assert.Null(player.PWController.CurrentSelectedWeapon);
    }

    [Fact]
    public void UnownedSlotsAreSkippedAndNothingOwnedMeansUnarmed()
    {
        TPSA_PlayerController player = LevelScene.Player(LevelScene.MainCamera());
        TPSA_WeaponConfig first = LevelScene.AddWeapon(player, 1, TPSA_FireType.Type.Raycast, TPSA_BulletType.Type.Bullet);
        LevelScene.AddWeapon(player, 2, TPSA_FireType.Type.Raycast, TPSA_BulletType.Type.Bullet).HasWeapon = false;
        TPSA_WeaponConfig third = LevelScene.AddWeapon(player, 3, TPSA_FireType.Type.Raycast, TPSA_BulletType.Type.Bullet);
        Engine.Frame();
        // Slot 2 is not owned, so the step from 1 goes straight to 3.
        player.PWController.SelectNextWeapon();
        Assert.Same(third, player.PWController.CurrentSelectedWeapon);

        first.HasWeapon = third.HasWeapon = false;
        // With nothing owned the step ends unarmed and the current weapon is hidden.
        player.PWController.SelectNextWeapon();
        Assert.Equal(0, player.WeaponId);
        Assert.False(third.WeaponGM.activeSelf);
    }

    [Theory]
    [InlineData(0, "EnemPos1")]
    [InlineData(1, "EnemPos1")]
    [InlineData(7, "EnemPos4")]
    [InlineData(49, "EnemPos25")]
    public void ChangePositionHandsOutAnUnusedPointOfWaveIndexHalfPlusOne(int index, string wave)
    {
        // Spawner 1 makes two points for wave 1, so two calls can get two different EnemPos1
        // points.
        PositionHandler handler = LevelScene.Spawner(1, new Vector3(1, 0, 0), new Vector3(2, 0, 0));
        for (int w = 2; w <= 25; w++) LevelScene.Make("Point" + w, new Vector3(w, 0, 0), null, "EnemPos" + w);
        Engine.Frame();
        // The wave is index / 2 + 1 in integer steps: 0 and 1 give 1, 7 gives 4 and 49 gives 25.
        PlayerMovement.index = index;
        GameObject first = handler.changePosition();
        Assert.Equal(wave, first.tag);
        if (wave == "EnemPos1")
        {
            GameObject second = handler.changePosition();
            // A point already handed out is not given again while another of the same wave is
            // free.
            Assert.Equal(wave, second.tag);
            Assert.NotSame(first, second);
        }
    }

    [Fact]
    public void AnIndexOutside0To49HandsBackTheLastPointAgain()
    {
        PositionHandler handler = LevelScene.Spawner(1, new Vector3(1, 0, 0), new Vector3(2, 0, 0));
        Engine.Frame();
        GameObject point = handler.changePosition();
        // 50 is past the last wave, 25, so the previous point comes back unchanged.
        PlayerMovement.index = 50;
        Assert.Same(point, handler.changePosition());
    }

    [Fact]
    public void TheExampleLevelsEnemiesReachTheirPostsFireAndAreShotDead()
    {
        // Console.Out is restored in finally so a throwing Main does not leave later tests writing
        // into this buffer.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { Program.Main(); }
        finally { Console.SetOut(console); }
        string run = output.ToString();
        foreach (string enemy in new[] { "Marine_Troop_rifle(Clone)", "Terror_L1(Clone)" })
        {
            Assert.Contains(enemy + " reaches its post", run);
            Assert.Contains(enemy + " fires at the player", run);
            Assert.Contains("KILL " + enemy, run);
        }
        Assert.Contains("End: 2 of 2 enemies killed", run);
    }
}
