/*
 * Drives the orbital camera rig with mouse drags, finger moves, wheel turns and held keys, then
 * reads back its yaw, zoom size, target position and limits. Each test gets a freshly loaded scene
 * from SceneTest and mostly calls Launch first, so the opening glide is over before input starts.
 * Time moves only through Host.Frame and Host.Wait, so an input set on the host takes effect on
 * the next frame stepped. The orbit tests share the Drag helper, and the zoom, pan and emplacement
 * tests use the base class's ClickAt and Tap.
 */
using System;
using UnityEngine;
using Xunit;

public class OrbitTests : SceneTest
{
    /// <summary>
    /// World Euler y lies in 0..360, so a difference taken across the wrap needs the modulo used in
    /// the spin test.
    /// </summary>
    float Yaw => Orbit.transform.eulerAngles.y;

    /// <summary>
    /// Parks the pointer and steps one frame before pressing, so the press is seen at the start
    /// point. It then moves one step per frame for frames + 1 frames (i from 0 to frames), so the
    /// total travel is step × frames, e.g. 40 px × 5 = 200 px. The half-second wait after release
    /// lets later frames run before the caller reads the pose.
    /// </summary>
    void Drag(Vector2 from, Vector2 step, int frames)
    {
        Host.MoveMouse(from);
        Host.Frame();
        Host.SetMouseButton(0, true);
        for (int i = 0; i <= frames; i++)
        {
            Host.MoveMouse(from + step * i);
            Host.Frame();
        }
        Host.SetMouseButton(0, false);
        Host.Wait(0.5f);
    }

    [Fact]
    public void AMouseDragTurnsTheCameraAndAShortClickDoesNot()
    {
        Launch();
        float yaw = Yaw;
        // A press and release without movement must leave yaw unchanged to two decimals.
        ClickAt(new Vector2(100, 600));
        Host.Wait(0.5f);
        Assert.Equal(yaw, Yaw, 2);

        // Pressing at the last pointer position (100, 600) and moving 40 px within one frame
        // already marks InputStarted, before any release.
        Host.SetMouseButton(0, true);
        Host.Frame();
        Host.MoveMouse(new Vector2(140, 600));
        Host.Frame();
        Assert.True(Orbit.InputStarted);
        Host.SetMouseButton(0, false);
        Drag(new Vector2(100, 600), new Vector2(40, 0), 5);
        Assert.True(Yaw > yaw + 10);
        Assert.True(Orbit.AmountMoved > 10);
    }

    [Fact]
    public void AutoRotateSpinAndFlippedModesTurnTheCamera()
    {
        Launch();
        // The flipped mode is checked as a 90° roll on the child camera's local z, not on the rig
        // itself.
        Orbit.cameraMode = OrbitalCamera.CameraMode.FlippedRight;
        Host.Frame();
        Assert.Equal(90, m_Scene.m_Camera.transform.localEulerAngles.z, 2);
        Orbit.cameraMode = OrbitalCamera.CameraMode.Normal;

        float yaw = Yaw;
        // One second of auto-rotation must add more than 0.2° of yaw.
        Orbit.autoRotateOn = true;
        Host.Wait(1);
        Assert.True(Yaw > yaw + 0.2f);
        Orbit.autoRotateOn = false;

        // With spin on and left Control held, each 3-frame drag of ±40 px must end in a quarter
        // turn in its own direction.
        Orbit.SpinEnabled = true;
        Host.SetKey(KeyCode.LeftControl, true);
        foreach (float step in new[] { 40f, -40f })
        {
            Drag(new Vector2(600, 600), new Vector2(step, 0), 3);
            // Yaw is read after the release, so the quarter turn is checked over the following
            // half second. (Δ + 540) % 360 − 180 folds the difference into −180..180: a Δ of 90
            // gives 90, and a Δ of 270 across the wrap gives −90.
            yaw = Yaw;
            Host.Wait(0.5f);
            Assert.Equal(Math.Sign(step) * 90, (Yaw - yaw + 540) % 360 - 180, 0);
        }
    }

    [Fact]
    public void AOneFingerDragTurnsTheCamera()
    {
        Launch();
        float yaw = Yaw;
        // One finger steps 30 px per frame over six frames (150 px in all), then lifts.
        for (int i = 0; i < 6; i++)
        {
            Host.SetFingers(new Vector2(100 + 30 * i, 600));
            Host.Frame();
        }
        Host.SetFingers();
        Host.Wait(0.5f);
        Assert.True(Yaw > yaw + 5);
    }

    [Fact]
    public void TheInputModeFollowsMouseAndTouchForOneFrame()
    {
        // No Launch here; the short wait just lets the loaded scene run before the first finger
        // lands.
        Host.Wait(0.1f);
        Host.SetFingers(new Vector2(100, 600));
        Host.Frame();
        // inputModeChanged is set only on the frame the mode switches; the next frame clears it.
        Assert.True(OrbitalCamera_InputSelector.touchMode && OrbitalCamera_InputSelector.inputModeChanged);
        Host.Frame();
        Assert.False(OrbitalCamera_InputSelector.inputModeChanged);
        Host.SetFingers();
        Host.Frame();
        // Lifting and re-placing a finger while already in touch mode is not a change.
        Host.SetFingers(new Vector2(100, 600));
        Host.Frame();
        Assert.False(OrbitalCamera_InputSelector.inputModeChanged);

        Host.SetFingers();
        Host.Frame();
        Host.Frame();
        // After the fingers have been up for two frames, a mouse press switches back to mouse mode
        // and flags the change.
        Host.SetMouseButton(0, true);
        Host.Frame();
        Assert.False(OrbitalCamera_InputSelector.touchMode);
        Assert.True(OrbitalCamera_InputSelector.inputModeChanged);
    }

    [Fact]
    public void TheLimitsKeepTheCameraWithinItsBoundsAndUpright()
    {
        Launch();
        // With limitX on and xMaxLimit 30, yaw stops at 75 however far the 480 px drag would go. A
        // second drag in the same direction leaves it there.
        Orbit.limitX = true;
        Orbit.xMaxLimit = 30;
        Drag(new Vector2(100, 600), new Vector2(60, 0), 8);
        Assert.Equal(75, Yaw, 1);
        Drag(new Vector2(100, 600), new Vector2(60, 0), 4);
        Assert.Equal(75, Yaw, 1);

        Orbit.limitY = true;
        Orbit.yMaxLimit = 20;
        // A 600 px vertical drag with yMaxLimit 20 must stop the pitch at 50.
        Drag(new Vector2(600, 700), new Vector2(0, -60), 10);
        Assert.Equal(50, Orbit.transform.eulerAngles.x, 1);

        Orbit.limitX = Orbit.limitY = false;
        Drag(new Vector2(600, 700), new Vector2(60, -60), 10);
        // With both limits off, a diagonal drag must not tip the rig over: its up axis keeps a
        // non-negative dot with world up.
        Assert.True(Vector3.Dot(Vector3.up, Orbit.transform.up) >= 0);

        Drag(new Vector2(600, 100), new Vector2(0, 60), 10);
        // Dragging upward from near the bottom must keep the camera at or above m_MinCameraHeight,
        // with 1e-4 of tolerance for float error.
        Assert.True(Orbit.transform.position.y >= Orbit.m_MinCameraHeight - 1e-4f);
    }
}

public class ZoomAndPanTests : SceneTest
{
    [Fact]
    public void WheelAndKeypadZoomWithinTheBounds()
    {
        Launch();
        // Half a wheel notch in one frame must give orthographicSize 7 and an AmountZoomed above
        // 2.9. Five more full notches clamp the size at minDistance.
        Host.TurnWheel(0.5f);
        Host.Frame();
        Assert.Equal(7, m_Scene.m_Camera.orthographicSize, 3);
        Assert.True(Orbit.AmountZoomed > 2.9f);
        for (int i = 0; i < 5; i++)
        {
            Host.TurnWheel(1);
            Host.Frame();
        }
        Assert.Equal(Orbit.minDistance, m_Scene.m_Camera.orthographicSize, 3);

        // Holding keypad minus for 0.2 s gives 9.2, and one more second clamps the size at
        // maxDistance. A single frame of keypad plus then takes 0.6 off.
        Host.SetKey(KeyCode.KeypadMinus, true);
        Host.Wait(0.2f);
        Assert.Equal(9.2f, m_Scene.m_Camera.orthographicSize, 3);
        Host.Wait(1);
        Assert.Equal(Orbit.maxDistance, m_Scene.m_Camera.orthographicSize, 3);
        Host.SetKey(KeyCode.KeypadMinus, false);
        Host.SetKey(KeyCode.KeypadPlus, true);
        Host.Frame();
        Assert.Equal(Orbit.maxDistance - 0.6f, m_Scene.m_Camera.orthographicSize, 3);
    }

    [Fact]
    public void BothMouseButtonsPanTheTargetWithinTheMoveLimits()
    {
        Launch();
        // With FreeMoveCamera on and both buttons down, a (−60, −60) px move shifts the target to
        // (0.5, 0, 0.5), and the rig stays 10 units back along its own forward axis.
        Orbit.FreeMoveCamera = true;
        Host.MoveMouse(new Vector2(600, 600));
        Host.SetMouseButton(0, true);
        Host.SetMouseButton(1, true);
        Host.Frame();
        Host.MoveMouse(new Vector2(540, 540));
        Host.Frame();
        Assert.Equal(new Vector3(0.5f, 0, 0.5f), Orbit.m_Target.position);
        Assert.Equal(Orbit.m_Target.position + Orbit.transform.rotation * new Vector3(0, 0, -10), Orbit.transform.position);

        Orbit.LimitMoveX = true;
        // The limit is set 0.1 past the camera's current x. On the next move the target's x stays
        // at 0.5 while z goes on to 1.
        Orbit.xMaxMoveLimit = Orbit.transform.position.x + 0.1f;
        Host.MoveMouse(new Vector2(480, 480));
        Host.Frame();
        Assert.Equal(new Vector3(0.5f, 0, 1), Orbit.m_Target.position);
    }

    [Fact]
    public void TwoFingersMovingTogetherPanAndSpreadingZooms()
    {
        Launch();
        for (int i = 0; i < 4; i++)
        {
            // Two fingers 200 px apart move left together, 20 px per frame.
            Host.SetFingers(new Vector2(500 - 20 * i, 300), new Vector2(700 - 20 * i, 300));
            Host.Frame();
        }
        Vector3 target = Orbit.m_Target.position;
        Assert.True(target.x > 0.4f);

        float size = m_Scene.m_Camera.orthographicSize;
        for (int i = 0; i < 50; i++)
        {
            // Spreading the fingers 40 px wider per frame for 50 frames must leave the target
            // where it was. It must cut the size by more than 1 and bring the camera to
            // minDistance from the target.
            Host.SetFingers(new Vector2(440 - 20 * i, 300), new Vector2(640 + 20 * i, 300));
            Host.Frame();
        }
        Assert.Equal(target, Orbit.m_Target.position);
        Assert.True(m_Scene.m_Camera.orthographicSize < size - 1);
        Assert.Equal(Orbit.minDistance, Vector3.Distance(Orbit.transform.position, target), 2);
    }
}

public class EmplacementTests : SceneTest
{
    [Fact]
    public void ATapOnTheEmplacementGlidesThereAndATapElsewhereDoesNot()
    {
        Launch();
        // A tap on the far corner (1200, 100) must not move the target off the origin.
        Tap(new Vector2(1200, 100));
        Host.Wait(1.2f);
        Assert.Equal(Vector3.zero, Orbit.m_Target.position);

        // A tap on the emplacement glides there within 1.2 s: the target lands on
        // m_CameraTargetLocation and the rig on the emplacement's own position.
        Tap(ScreenPoint(m_Scene.m_Emplacement.transform.position));
        Host.Wait(1.2f);
        Assert.Equal(m_Scene.m_Emplacement.m_CameraTargetLocation.position, Orbit.m_Target.position);
        Assert.Equal(m_Scene.m_Emplacement.transform.position, Orbit.transform.position);
    }

    [Fact]
    public void AShortClickGoesToTheEmplacementOnlyWithTouchMoveCamera()
    {
        Launch();
        Vector2 emplacement = ScreenPoint(m_Scene.m_Emplacement.transform.position);
        // A mouse click on the same point does nothing until TouchMoveCamera is turned on.
        ClickAt(emplacement);
        Host.Wait(1.2f);
        Assert.Equal(Vector3.zero, Orbit.m_Target.position);

        Orbit.TouchMoveCamera = true;
        ClickAt(emplacement);
        Host.Wait(1.2f);
        Assert.Equal(m_Scene.m_Emplacement.m_CameraTargetLocation.position, Orbit.m_Target.position);
    }

    [Fact]
    public void AGlideToALocationEndsOnItsPoseAndAPresetTakesItsBounds()
    {
        Launch();
        // Gliding to the emplacement over 0.3 s ends, by 0.4 s, on its position with a yaw of 135.
        Orbit.AnimateCamera(m_Scene.m_Emplacement, 0.3f);
        Host.Wait(0.4f);
        Assert.Equal(m_Scene.m_Emplacement.transform.position, Orbit.transform.position);
        Assert.Equal(135, Orbit.transform.eulerAngles.y, 2);

        // In the point overload the second argument is checked as the final distance, 6, and not
        // as a duration. The target is still moving at 0.5 s and has arrived by 1.2 s, with yaw
        // kept at 135.
        Orbit.AnimateCamera(new Vector3(1, 0, 1), 6);
        Host.Wait(0.5f);
        Assert.NotEqual(new Vector3(1, 0, 1), Orbit.m_Target.position);
        Host.Wait(0.7f);
        Assert.Equal(new Vector3(1, 0, 1), Orbit.m_Target.position);
        Assert.Equal(6, Vector3.Distance(Orbit.transform.position, Orbit.m_Target.position), 3);
        Assert.Equal(135, Orbit.transform.eulerAngles.y, 2);

        // SetNewCameraLocation applies the pose at once, with no frame stepped, and takes the
        // emplacement's distance bounds of 3 and 12.
        Orbit.SetNewCameraLocation(m_Scene.m_Emplacement);
        Assert.Equal(m_Scene.m_Emplacement.transform.position, Orbit.transform.position);
        Assert.Equal((3f, 12f), (Orbit.minDistance, Orbit.maxDistance));
    }

    [Fact]
    public void TheSelectedRigDrawsItsZoomRangeAroundTheTarget()
    {
        // No Launch: drawing the rig's gizmos gives two gray wire spheres around the origin, with
        // radii 2 and 15.
        Host.DrawGizmos(Orbit.gameObject);
        Assert.Equal(new[] { (Vector3.zero, 2f, Color.gray), (Vector3.zero, 15f, Color.gray) }, Host.WireSpheres);
    }
}
