using UnityEngine;

/// <summary>
/// Holds the music and sound volumes that the save keeps.
/// </summary>
public class SoundsController : MonoBehaviour
{
    private static SoundsController _instance;

    public static SoundsController Instance
    {
        get
        {
            if (!_instance) _instance = FindObjectOfType<SoundsController>();
            return _instance;
        }
    }

    public float musicVolume = 1.0f;
    public float soundsVolume = 1.0f;
}
