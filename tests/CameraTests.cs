/*
 * Drives the camera with simulated swipes, pinches, button clicks and the Escape key, then checks
 * where the transform of CameraMoveController.Instance ends up. Each fact starts from the fresh
 * scene that GameTest builds, so every start position comes from that scene.
 */
using UnityEngine;
using Xunit;

public class CameraTests : GameTest
{
    Transform Cam
    {
        get { return CameraMoveController.Instance.transform; }
    }

    /// <summary>
    /// Steps one frame after the key press so the scene handles Escape before the caller asserts
    /// anything.
    /// </summary>
    void Back()
    {
        Input.PressKey(KeyCode.Escape);
        game.Scene.Step();
    }

    [Fact]
    public void SwipeGlidesPinchZoomsButtonsFlyAndBackSavesAndQuits()
    {
        Vector3 start = Cam.position;
        // A 400-pixel swipe from left to right moves the camera towards lower x, while y and z
        // stay the same to three decimals.
        Program.Swipe(game.Scene, new Vector2(300, 960), new Vector2(700, 960));
        Vector3 swiped = Cam.position;
        Assert.True(swiped.x < start.x - 100);
        Assert.Equal(start.y, swiped.y, 3);
        Assert.Equal(start.z, swiped.z, 3);
        // After release the camera keeps gliding. At 0.3 s x is still falling, and by 1.3 s the
        // camera has stopped for good.
        Wait(0.3f);
        Vector3 gliding = Cam.position;
        Assert.True(gliding.x < swiped.x);
        Wait(1);
        Vector3 stopped = Cam.position;
        Wait(0.5f);
        Assert.Equal(stopped, Cam.position);

        // Pinching out by 100 lowers y and raises z together, and the camera then counts as up.
        Program.Pinch(game.Scene, 100);
        Vector3 zoomed = Cam.position;
        Assert.True(zoomed.y < stopped.y && zoomed.z > stopped.z);
        Assert.True(CameraMoveController.Instance.IsCameraUp);

        Click("garage");
        Wait(1);
        Assert.Equal(CameraMoveController.Instance.garageCameraPosition, Cam.position);
        Assert.False(CameraMoveController.Instance.IsCameraUp);
        // At the garage view, swipes and pinches leave the camera on garageCameraPosition.
        Program.Swipe(game.Scene, new Vector2(300, 960), new Vector2(700, 960));
        Program.Pinch(game.Scene, 100);
        Wait(1);
        Assert.Equal(CameraMoveController.Instance.garageCameraPosition, Cam.position);

        Click("up");
        Wait(1);
        // Up returns to the zoomed position reached before the garage, not to the scene's start.
        Assert.Equal(zoomed, Cam.position);
        Assert.True(CameraMoveController.Instance.IsCameraUp);

        // The manual save only appears once Escape is pressed on the overview, which both writes
        // it and quits.
        Assert.False(PlayerPrefs.HasKey(Extensions.EncryptDecrypt("sc")));
        Back();
        Assert.True(PlayerPrefs.HasKey(Extensions.EncryptDecrypt("sc")));
        Assert.True(Application.quitCalled);
    }

    [Fact]
    public void ScreenWideSwipesAndHugePinchesStopOnTheBounds()
    {
        CameraMoveController camera = CameraMoveController.Instance;
        Vector2 left = new Vector2(0, 960), right = new Vector2(1080, 960);
        Vector2 bottom = new Vector2(540, 0), top = new Vector2(540, 1920);
        Sweep(left, right);
        Assert.Equal(camera.boundsX[0], Cam.position.x);
        Sweep(right, left);
        Assert.Equal(camera.boundsX[1], Cam.position.x);
        Sweep(bottom, top);
        Assert.Equal(camera.boundsZ[0], Cam.position.z);
        Sweep(top, bottom);
        Assert.Equal(camera.boundsZ[1], Cam.position.z);
        // Horizontal and vertical sweeps keep the height at 450 while x and z reach their bounds.
        Assert.Equal(450, Cam.position.y, 3);

        // Pinching out runs into the lower y bound and pinching in runs into the upper one.
        Pinches(180);
        Assert.Equal(camera.boundsY[0], Cam.position.y);
        Pinches(-180);
        Assert.Equal(camera.boundsY[1], Cam.position.y);
        Assert.True(camera.IsCameraUp);
    }

    void Sweep(Vector2 from, Vector2 to)
    {
        // Three full-screen swipes go past any bound. The one-second wait lets the glide settle
        // before the position is read.
        for (int i = 0; i < 3; i++)
        {
            Program.Swipe(game.Scene, from, to);
        }
        Wait(1);
    }

    void Pinches(float distance)
    {
        for (int i = 0; i < 6; i++)
        {
            Program.Pinch(game.Scene, distance);
        }
    }

    [Fact]
    public void BackAwayFromTheOverviewOrOnTheModalDoesNotQuit()
    {
        Click("garage");
        Wait(1);
        // Escape at the garage view neither quits nor saves.
        Back();
        Assert.False(Application.quitCalled);
        Assert.False(PlayerPrefs.HasKey(Extensions.EncryptDecrypt("sc")));

        Click("up");
        Wait(1);
        Click("reset");
        Wait(0.3f);
        GameObject modal = ModalPanelController.Instance.modalPanelObject;
        Assert.True(modal.activeSelf);
        // With the reset modal open, Escape only closes the modal.
        Back();
        Assert.False(modal.activeSelf);
        Assert.False(Application.quitCalled);
        Assert.False(PlayerPrefs.HasKey(Extensions.EncryptDecrypt("sc")));
    }
}
