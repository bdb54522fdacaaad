using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Tracks the ad offer and a running ad, and hides the banner once the player has paid.
/// </summary>
public class AdController : MonoBehaviour
{
    private static AdController _instance;

    public static AdController Instance
    {
        get
        {
            if (!_instance) _instance = FindObjectOfType<AdController>();
            return _instance;
        }
    }

    public bool showingAdOffer;
    public bool showingAd;

    public void ResetGame()
    {
        showingAdOffer = false;
        showingAd = false;
    }

    public void HideBannerAd()
    {
        Advertisement.Banner.Hide();
    }
}
