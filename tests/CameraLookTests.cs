using UnityEngine;
using Xunit;

/// <summary>The MainCamera's TouchMouseLooking.</summary>
public class CameraLookTests : SceneTest
{
    static TouchMouseLooking Look(out TPSA_PlayerController player)
    {
        LevelScene.Ground();
        Camera camera = LevelScene.MainCamera();
        player = LevelScene.Player(camera);
        // A scoped weapon makes aiming switch the look sensitivity, which the first test checks.
        LevelScene.AddWeapon(player, 1, TPSA_FireType.Type.Raycast, TPSA_BulletType.Type.Bullet).UseScope = true;
        return camera.GetComponent<TouchMouseLooking>();
    }

    static void Near(Quaternion expected, Transform t) { Assert.True(Quaternion.Angle(expected, t.localRotation) < 0.1f, t.localRotation.ToString()); }

    [Fact]
    public void MouseTurnsWithScopeSensitivityClampsPitchResetsAFullTurnAndTakesRecoilSetRotationAndStun()
    {
        TouchMouseLooking look = Look(out TPSA_PlayerController player);
        Engine.Frame();
        Input.SetAxis("Mouse X", 40);
        Engine.Frame();
        // 40 × 0.25 = 10 degrees of yaw at the normal sensitivity.
        Assert.Equal(10f, look.rotationX);
        player.CanAim();
        Engine.Frame();
        Assert.Equal(2f, look.currentSensitivity);
        Engine.Frame();
        // Over the two frames 10 + 40 × 0.25 + 40 × 2 = 100, and the sensitivity is back to 0.25
        // afterwards.
        Assert.Equal(100f, look.rotationX);
        Assert.Equal(0.25f, look.currentSensitivity);
        Near(Quaternion.AngleAxis(100, Vector3.up), look.transform);

        Input.SetAxis("Mouse X", 1040);
        Input.SetAxis("Mouse Y", 1000);
        Engine.Frame();
        // 100 + 1040 × 0.25 = 360 degrees, a full turn, which resets yaw to 0. Pitch 1000 × 0.25 =
        // 250 is clamped to 60.
        Assert.Equal(0f, look.rotationX);
        Assert.Equal(60f, look.rotationY);

        Input.SetAxis("Mouse X", 0);
        Input.SetAxis("Mouse Y", 0);
        // Recoil adds straight to pitch: 60 − 5 = 55.
        look.SendMessage("Recoil", -5f);
        Engine.Frame();
        Assert.Equal(55f, look.rotationY);

        GameObject basis = LevelScene.Make("Basis", Vector3.zero);
        basis.transform.localRotation = Quaternion.Euler(0, 90, 0);
        // SetRotation takes the basis as the new rest rotation and zeroes pitch.
        look.SetRotation(basis);
        Engine.Frame();
        Assert.Equal(0f, look.rotationY);
        Near(basis.transform.localRotation, look.transform);

        look.SendMessage("Stun", 10f);
        Engine.Frame();
        Near(basis.transform.localRotation * Quaternion.AngleAxis(9.5f, Vector3.left), look.transform);
    }

    [Theory]
    [InlineData(1470f, 0, -200 * 0.25f / 60)]
    [InlineData(1480f, 0, 0f)]
    [InlineData(500f, 1, 0f)]
    public void OnlyADragOfFinger0OnTheLeft77PercentTurnsTheView(float x, int finger, float pitch)
    {
        TouchMouseLooking look = Look(out _);
        Input.SetTouches(new Touch { fingerId = finger, position = new Vector2(x, 500), phase = TouchPhase.Began });
        Engine.Frame();
        Input.SetTouches(new Touch { fingerId = finger, position = new Vector2(x, 300), phase = TouchPhase.Moved });
        Engine.Frame();
        Assert.Equal(pitch, look.rotationY, 4);
    }

    [Fact]
    public void RecoilBetweenFramesHoldsWhileFinger0Drags()
    {
        TouchMouseLooking look = Look(out _);
        Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(500, 500), phase = TouchPhase.Began });
        Engine.Frame();
        // A finger held still must not overwrite the recoil given between the two frames.
        Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(500, 500), phase = TouchPhase.Moved });
        look.SendMessage("Recoil", -5f);
        Engine.Frame();
        Assert.Equal(-5f, look.rotationY);
    }
}
