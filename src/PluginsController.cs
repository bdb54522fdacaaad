using GameAnalyticsSDK;
using UnityEngine;

/// <summary>
/// Hands the game's currency and progress events on to GameAnalytics; CartType tells where a
/// purchase was started.
/// </summary>
public class PluginsController : MonoBehaviour
{
    private static PluginsController _instance;

    public static PluginsController Instance
    {
        get
        {
            if (!_instance) _instance = FindObjectOfType<PluginsController>();
            return _instance;
        }
    }

    public CartType CartType;

    public void RegisterCurrencyEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
    {
        GameAnalytics.NewResourceEvent(flowType, currency, amount, itemType, itemId);
    }

    /// <summary>
    /// Registers the research points and money earned in total, at load (true) or at a save.
    /// </summary>
    public void RegisterRPValue(bool onLoad, double totalRP, double totalMoney)
    {
        string when = onLoad ? "Load" : "Save";
        GameAnalytics.NewDesignEvent(when + ":TotalRP", (float)totalRP);
        GameAnalytics.NewDesignEvent(when + ":TotalMoney", (float)totalMoney);
    }
}
