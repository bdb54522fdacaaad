/*
 * Checks saving and loading. Pausing writes the manual save, and Restart loads whichever of the
 * manual save and the autosave is dated later. The gap since the save date drives the day streak,
 * the daily reward and the income credited while away. ChangeSave and SaveDated edit the stored
 * saves between runs.
 */
using System;
using System.Threading;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    /// <summary>
    /// The manual save's PlayerPrefs key in its EncryptDecrypt form, the same way ChangeSave
    /// addresses it.
    /// </summary>
    static readonly string manualKey = Extensions.EncryptDecrypt("sc");

    [Fact]
    public void PauseSavesAndARestartLoadsTheSave()
    {
        TapCar();
        StateController.Instance.FTires.Level = 7;
        StateController.Instance.FTires1Guy.bought = true;
        StateController.Instance.Office.Level = 12;
        game.Scene.Pause(true);

        Restart();

        // After reload the points are the tap's 5 plus one frame of income at 14 per second, the
        // rpps asserted below.
        Assert.Equal(5 + 14 * game.Scene.frameTime, MoneyController.Instance.researchPoints, 0.01);
        Assert.Equal(7, StateController.Instance.FTires.Level);
        Assert.True(StateController.Instance.FTires1Guy.bought);
        Assert.Equal(12, StateController.Instance.Office.Level);
        Assert.Equal(1, StatsController.Instance.Stats.tapsOnCar);
        // Each Restart counts as a game start, so the original start and this reload make 2.
        Assert.Equal(2, StatsController.Instance.Stats.noOfGameStarts);
        Assert.Equal(7 * 2, MoneyController.Instance.rpps);
    }

    [Fact]
    public void TheNewerSaveIsLoadedAndEqualDatesPickTheAutosave()
    {
        MoneyController.Instance.money = 1;
        SaveController.Instance.Save(true);
        MoneyController.Instance.money = 2;
        SaveController.Instance.Save(false);
        DateTime now = DateTime.Now;
        ChangeSave("scAuto", save => save.DateString = now.AddMinutes(-1).ToString());
        ChangeSave("sc", save => save.DateString = now.ToString());
        // The manual save, holding money 2, is dated a minute after the autosave, so it wins.
        Restart();
        Assert.Equal(2, MoneyController.Instance.money);

        // With equal dates the autosave, holding money 1, is loaded.
        ChangeSave("scAuto", save => save.DateString = now.ToString());
        Restart();
        Assert.Equal(1, MoneyController.Instance.money);

        ChangeSave("sc", save => save.DateString = now.AddMinutes(1).ToString());
        // The manual save's text, already dated a minute ahead, is copied into the autosave and
        // its money set to 3. The manual entry is then blanked, so only the autosave can load.
        PlayerPrefs.SetString(Extensions.EncryptDecrypt("scAuto"), PlayerPrefs.GetString(manualKey));
        ChangeSave("scAuto", save => save.Money = 3);
        PlayerPrefs.SetString(manualKey, null);
        Restart();
        Assert.Equal(3, MoneyController.Instance.money);
    }

    [Fact]
    public void ASaveFromYesterdayRaisesTheStreakAndShowsTheDailyReward()
    {
        GameController.Instance.noOfDaysInARow = 3;
        SaveDated(DateTime.Now.AddDays(-1));
        Restart();

        // A save from yesterday extends the streak from 3 to 4 and opens the daily reward of
        // 1000000, shown as "1 M".
        Assert.Equal(4, GameController.Instance.noOfDaysInARow);
        Assert.True(Shown("EveryDayBonus"));
        Assert.Equal(1000000, GameController.Instance.everyDayBonusReward);
        Assert.Equal(LanguageController.Instance.INGAME_ITS_ANOTHER_DAY + " 1 M", game.Panels["EveryDayBonus"].GetComponentInChildren<UnityEngine.UI.Text>().text);
        double before = MoneyController.Instance.researchPoints;
        Click("collect");
        Assert.Equal(1000000, MoneyController.Instance.researchPoints - before, 1.0);
        Assert.False(Shown("EveryDayBonus"));
    }

    [Fact]
    public void AnOlderSaveResetsTheStreakAndTheDailyRewardHasAFloorOnlyForSmallIncomes()
    {
        GameController.Instance.noOfDaysInARow = 3;
        SaveDated(DateTime.Now.AddDays(-2));
        Restart();
        // A gap of two days resets the streak to 1 and shows no reward.
        Assert.Equal(1, GameController.Instance.noOfDaysInARow);
        Assert.False(Shown("EveryDayBonus"));

        MoneyController.Instance.rpps = 10000;
        GameController.Instance.SetEveryDayReward();
        // At 10000 per second the reward lands between 250 × 2 × 10000 and 299 × 2 × 10000, far
        // above the 1000000 seen with no income.
        Assert.InRange(GameController.Instance.everyDayBonusReward, 250 * 2 * 10000, 299 * 2 * 10000);
    }

    [Fact]
    public void IncomeWhileAwayIsCreditedOnLoadAndOnResume()
    {
        StateController.Instance.Electronics.Level = 1;
        MoneyController.Instance.RecalculateEverything();
        SaveDated(DateTime.Now.AddHours(-1));
        Restart();

        double officeShare = StateController.Instance.Office.CurrentBonus;
        // One hour away credits 3600 s × 91240 × the office's bonus share, within one second of
        // that rate. The same amount enters the lifetime total.
        Assert.Equal(3600 * 91240 * officeShare, MoneyController.Instance.researchPoints, 91240.0);
        Assert.Equal(3600 * 91240 * officeShare, StatsController.Instance.Stats.totalRPEarned, 91240.0);
        Assert.True(Shown("ModalPanel"));
        Assert.Equal(LanguageController.Instance.INGAME_WELCOME_BACK.ToUpper(), ModalPanelController.Instance.title.text);
        Click("ok");

        double before = MoneyController.Instance.researchPoints;
        game.Scene.Pause(true);
        // A pause of 1.1 s of real time is credited on resume, between 1.1 and 2 seconds of the
        // shared rate, and the welcome-back modal opens again.
        Thread.Sleep(1100);
        game.Scene.Pause(false);
        Assert.InRange(MoneyController.Instance.researchPoints - before, 1.1 * 91240 * officeShare, 2 * 91240 * officeShare);
        Assert.True(Shown("ModalPanel"));
    }

    [Fact]
    public void ASaveDatedAfterNowGivesNoIncome()
    {
        StateController.Instance.Electronics.Level = 1;
        MoneyController.Instance.RecalculateEverything();
        SaveDated(DateTime.Now.AddHours(1));
        Restart();

        // A save dated in the future credits nothing, leaving one frame of live income and no
        // modal.
        Assert.Equal(91240 * game.Scene.frameTime, MoneyController.Instance.researchPoints, 0.01);
        Assert.False(Shown("ModalPanel"));
    }
}
