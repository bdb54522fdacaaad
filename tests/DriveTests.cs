/*
 * Plays whole drives through the drive button and checks their money flow. A drive costs DriveCost
 * up front, and a finished drive with a high enough score pays DrivePrize in research points and
 * can set trackRecord. The goal, cost and prize grow after each successful drive, and the drive
 * and rate offers appear only after their waits once their conditions hold.
 */
using UnityEngine;
using Xunit;

public class DriveTests : GameTest
{
    [Fact]
    public void ADriveRacesItsLapsWithTapsKeepsTheTimeAndPaysThePrize()
    {
        StateController.Instance.Electronics.Level = 1;
        MoneyController.Instance.RecalculateEverything();
        MoneyController.Instance.money = 50000;

        Click("drive");
        // The drive costs 40000 (DriveCost with no wins), so 50000 becomes 10000.
        Assert.Equal(10000, MoneyController.Instance.money);
        RunUntil(() => game.Panels["RaceLights"].activeSelf);
        Assert.Equal(GameState.CountdownToRace, GameController.Instance.gameState);
        RunUntil(() => GameController.Instance.gameState == GameState.Race);
        Wait(1);
        double score = GameController.Instance.currentDriveScore;
        TapCar();
        // A tap during the race adds at least a quarter of the per-second rate to the drive score.
        Assert.True(GameController.Instance.currentDriveScore - score >= MoneyController.Instance.rpps / 4);
        MoneyController.Instance.money = 1e6;
        Click("drive");
        // Clicking drive during the race neither restarts the drive nor charges again.
        Assert.Equal(GameState.Race, GameController.Instance.gameState);
        Assert.Equal(1e6, MoneyController.Instance.money);
        RunUntil(() => GameController.Instance.gameState == GameState.DriveFromRace);
        float time = GameController.Instance.trackRecord;
        // The finished race time falls between 5 and 60 s. Because it beats the starting record,
        // NewRecord is shown.
        Assert.InRange(time, 5, 60);
        Assert.True(Shown("NewRecord"));
        RunUntil(() => GameController.Instance.gameState == GameState.None && !Shown("DrivePanel"));

        Assert.Equal(1, GameController.Instance.noOfSuccessfulDrives);
        // The prize of 2300000 equals DrivePrize with no wins, and the cost stat matches the 40000
        // paid.
        Assert.Equal(2300000, StatsController.Instance.Stats.RPEarnedFromDriving);
        Assert.Equal(40000, StatsController.Instance.Stats.moneySpentOnDriving);
        Assert.Equal(0, GameController.Instance.driveElapsed);

        DriveToTheEnd();
        Assert.Equal(2, GameController.Instance.noOfSuccessfulDrives);
    }

    [Fact]
    public void WithoutTheMoneyNothingHappens()
    {
        // 39999 is one short of the 40000 cost, so the click starts nothing.
        MoneyController.Instance.money = 39999;
        Click("drive");
        Wait(5);
        Assert.Equal(GameState.None, GameController.Instance.gameState);
        Assert.Equal(39999, MoneyController.Instance.money);
        Assert.False(Shown("DrivePanel"));
    }

    [Fact]
    public void ScoreBelowTheGoalPaysNothingAndARecordNeedsAFasterTime()
    {
        // A record of 1 s is faster than any real drive (at least 5 s above), so the record stays
        // in place.
        GameController.Instance.trackRecord = 1;
        MoneyController.Instance.money = 1e6;
        DriveToTheEnd();

        // The score ends below the goal, so the drive counts for nothing and pays no research
        // points.
        Assert.Equal(0, GameController.Instance.noOfSuccessfulDrives);
        Assert.Equal(0, StatsController.Instance.Stats.RPEarnedFromDriving);
        Assert.Equal(0, MoneyController.Instance.researchPoints);
        Assert.Equal(1, GameController.Instance.trackRecord);
        Assert.False(Shown("NewRecord"));
    }

    [Fact]
    public void GoalCostAndPrizeGrowWithWins()
    {
        Assert.Equal(700000, GameController.Instance.DriveGoal);
        Assert.Equal(40000, GameController.Instance.DriveCost);
        Assert.Equal(2300000, GameController.Instance.DrivePrize);

        GameController.Instance.noOfSuccessfulDrives = 1;
        // After one win the goal grows by a factor of 1.88 (700000 to 1316000). Cost and prize
        // grow by a factor of 1.87 (40000 to 74800, 2300000 to 4301000), within the given
        // tolerances.
        Assert.Equal(1316000, GameController.Instance.DriveGoal, 100.0);
        Assert.Equal(74800, GameController.Instance.DriveCost, 10.0);
        Assert.Equal(4301000, GameController.Instance.DrivePrize, 100.0);
    }

    [Fact]
    public void TheDriveOfferComesAfterItsWaitOnceTheTeamHasTwoCars()
    {
        Wait(GameController.Instance.maxDriveOfferWait);
        Assert.False(Shown("DriveOffer"));

        // The offer needs both a garage level of 50 and an office level of 1. A full wait with
        // neither set shows nothing.
        StateController.Instance.Garage.Level = 50;
        StateController.Instance.Office.Level = 1;
        Wait(GameController.Instance.maxDriveOfferWait + 1);
        Assert.True(Shown("DriveOffer"));

        Click("closeDriveOffer");
        Assert.False(Shown("DriveOffer"));
        // Closing the offer restarts its wait, and it appears again after another full wait.
        Wait(GameController.Instance.maxDriveOfferWait + 1);
        Assert.True(Shown("DriveOffer"));
    }

    [Fact]
    public void TheRateOfferComesAfterItsWaitOnce1e7ResearchPointsAreEarned()
    {
        Wait(GameController.Instance.maxRateOfferWait + 1);
        Assert.False(Shown("RateOffer"));

        // The rate offer appears within a second once the research points earned reach 1e7.
        StatsController.Instance.Stats.totalRPEarned = 1e7;
        Wait(1);
        Assert.True(Shown("RateOffer"));
        Click("closeRateOffer");
        Assert.False(Shown("RateOffer"));
    }
}
