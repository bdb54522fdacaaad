/*
 * Checks where research points come from. A tap on the idle car gives rppt, the per-second rate
 * rpps accrues over time, and RecalculateEverything turns levels and bought staff into those
 * rates. The on-screen texts follow the totals.
 */
using UnityEngine;
using Xunit;

public class EarnTests : GameTest
{
    [Fact]
    public void TapsOnTheCarAndRatesEarnAndTheTextsFollow()
    {
        TapCar();
        // A single tap gives the starting per-tap amount of 5.
        Assert.Equal(5, MoneyController.Instance.researchPoints);
        Assert.Equal(1, StatsController.Instance.Stats.tapsOnCar);

        StateController.Instance.Electronics.Level = 1;
        StateController.Instance.S1.Level = 2;
        MoneyController.Instance.RecalculateEverything();
        Wait(1);

        // One second at the 91240-per-second rate adds to the tap's 5.
        Assert.Equal(5 + 91240, MoneyController.Instance.researchPoints, 0);
        Assert.Equal(2, MoneyController.Instance.money, 3);
        Assert.Equal(91240 + 5, StatsController.Instance.Stats.totalRPEarned, 0);
        Assert.Equal(MoneyController.Instance.researchPoints.ToGoodString(), UIController.Instance.researchPointsText.text);
        Assert.Equal("2", UIController.Instance.moneyText.text);
    }

    [Fact]
    public void OnlyTapsOnTheIdleCarCount()
    {
        // A tap near the screen corner misses the car and counts for nothing.
        Program.Tap(game.Scene, new Vector2(10, 10));
        Assert.Equal(0, StatsController.Instance.Stats.tapsOnCar);

        // Outside the idle state, taps on the car earn nothing.
        GameController.Instance.gameState = GameState.DriveToPaint;
        TapCar();
        Assert.Equal(0, StatsController.Instance.Stats.tapsOnCar);
        Assert.Equal(0, MoneyController.Instance.researchPoints);
    }

    [Fact]
    public void BoughtStaffAndTheGarageLevelRaiseTheRates()
    {
        StateController.Instance.FTires.Level = 3;
        StateController.Instance.FTires1Guy.bought = true;
        StateController.Instance.FTires2Guy.bought = true;
        StateController.Instance.Garage.Level = 4;
        MoneyController.Instance.RecalculateEverything();

        // The expected rate is the product 1 × 3 × 2 × 10 = 60. The per-tap amount becomes 25,
        // five times the starting 5.
        Assert.Equal(1 * 3 * 2 * 10, MoneyController.Instance.rpps);
        Assert.Equal(5 * 5, MoneyController.Instance.rppt);
    }
}
