using UnityEngine;

/// <summary>
/// Remembers whether the player has found the steam.
/// </summary>
public class SteamClickHandle : MonoBehaviour
{
    private static SteamClickHandle _instance;

    public static SteamClickHandle Instance
    {
        get
        {
            if (!_instance) _instance = FindObjectOfType<SteamClickHandle>();
            return _instance;
        }
    }

    public bool foundSteam;
}
