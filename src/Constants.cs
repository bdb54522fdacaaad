/// <summary>
/// Values shared across the game.
/// </summary>
public static class Constants
{
    // Set by SaveController.FillValues from the camera's height after loading, so not const.
    public static float START_CAMERA_HEIGHT;
}
