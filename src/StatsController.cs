using UnityEngine;

/// <summary>
/// Holds the lifetime Stats and adds to them the income earned while the game was not running.
/// </summary>
public class StatsController : MonoBehaviour
{
    private static StatsController _instance;

    public static StatsController Instance
    {
        get
        {
            if (!_instance) _instance = FindObjectOfType<StatsController>();
            return _instance;
        }
    }

    public Stats Stats;

    /// <summary>
    /// Uses the current rpps and mps, scaled by the office bonus, from since until now.
    /// </summary>
    public void AddIncomeWhileGone(System.DateTime since)
    {
        Stats.totalRPEarned += MoneyController.Instance.CalculateIncome(since, MoneyController.Instance.rpps,
                                                                        StateController.Instance.Office.CurrentBonus);
        Stats.totalMoneyEarned += MoneyController.Instance.CalculateIncome(since, MoneyController.Instance.mps,
                                                                           StateController.Instance.Office.CurrentBonus);
    }
}
