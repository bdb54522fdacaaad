using UnityEngine;

/// <summary>
/// Holds the player's research points and money and the rates they grow at: per second from parts
/// and sponsors, and per tap on the car.
/// </summary>
public class MoneyController : MonoBehaviour
{
    private static MoneyController _instance;

    public static MoneyController Instance
    {
        get
        {
            if (!_instance) _instance = FindObjectOfType<MoneyController>();
            return _instance;
        }
    }

    public double researchPoints, money, rpps, rppt, mps;

    /// <summary>
    /// Rebuilds rpps, rppt and mps from the part, garage and sponsor levels, the bought staff and
    /// the bought earnings bonus.
    /// </summary>
    public void RecalculateEverything()
    {
        rpps = 0;
        foreach (Part part in StateController.Instance.AllCarParts)
        {
            double staffBonus = 1;
            foreach (Person person in StateController.Instance.AllPeople)
            {
                if (person.bought && person.PartToUpgrade == part.Type) staffBonus *= person.BonusToGet;
            }
            rpps += part.BaseRPPS * part.Level * staffBonus;
        }

        // Level + 1, so a new game with the garage at level 0 already earns by tapping.
        rppt = StateController.Instance.Garage.BaseRPPT * (StateController.Instance.Garage.Level + 1);

        mps = 0;
        foreach (Sponsor sponsor in StateController.Instance.AllSponsors)
        {
            mps += sponsor.BaseMPS * sponsor.Level;
        }

        rpps *= IAPController.Instance.EarningsBonus;
        rppt *= IAPController.Instance.EarningsBonus;
        mps *= IAPController.Instance.EarningsBonus;
    }

    /// <summary>
    /// Income from since until now at perSecond, scaled by bonus. A since in the future gives 0.
    /// </summary>
    public double CalculateIncome(System.DateTime since, double perSecond, double bonus)
    {
        double seconds = (System.DateTime.Now - since).TotalSeconds;
        return System.Math.Max(0, seconds * perSecond * bonus);
    }

    void Awake()
    {
        TouchControl.Instance.OnTouch += OnTouch;
    }

    /// <summary>
    /// A tap on the car while it is idle in the garage earns rppt research points.
    /// </summary>
    void OnTouch(GameObject g, Vector2 coordinates)
    {
        if (g == CarMoveController.Instance.gameObject && GameController.Instance.gameState == GameState.None)
        {
            researchPoints += rppt;
            StatsController.Instance.Stats.totalRPEarned += rppt;
            StatsController.Instance.Stats.tapsOnCar++;
        }
    }

    void Update()
    {
        researchPoints += rpps * Time.deltaTime;
        StatsController.Instance.Stats.totalRPEarned += rpps * Time.deltaTime;
        money += mps * Time.deltaTime;
        StatsController.Instance.Stats.totalMoneyEarned += mps * Time.deltaTime;
    }
}
