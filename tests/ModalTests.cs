/*
 * Drives ModalPanelController through its buttons and the Escape key. It covers the reset prompt,
 * a second Choice call while one is open, and the yes button locked until money reaches
 * YesButtonThreshold.
 */
using UnityEngine;
using Xunit;

public class ModalTests : GameTest
{
    static void Back()
    {
        // Only presses the key. The callers wait afterwards so that frames handle the press.
        Input.PressKey(KeyCode.Escape);
    }

    [Fact]
    public void ResetAsksFirstOkResetsAndBackAnswersNo()
    {
        GameController.Instance.noOfSuccessfulDrives = 3;
        GameController.Instance.noOfDaysInARow = 5;

        Click("reset");
        Wait(0.3f);
        // Escape closes the reset prompt as a no answer, and the drive count is kept.
        Back();
        Wait(0.1f);
        Assert.False(Shown("ModalPanel"));
        Assert.Equal(3, GameController.Instance.noOfSuccessfulDrives);

        Click("reset");
        Wait(0.3f);
        // The title is upper-cased, and the OK label is swapped for the bonus text while this
        // prompt is open.
        Assert.Equal(LanguageController.Instance.INGAME_ARE_YOU_SURE.ToUpper(), ModalPanelController.Instance.title.text);
        Assert.Equal(LanguageController.Instance.INGAME_GIVE_ME_BONUS, ModalPanelController.Instance.OKButtonText.text);
        Click("ok");

        // OK resets the drives to 0 and the day streak to 1, then puts the usual OK label back.
        Assert.Equal(0, GameController.Instance.noOfSuccessfulDrives);
        Assert.Equal(1, GameController.Instance.noOfDaysInARow);
        Assert.False(Shown("ModalPanel"));
        Assert.Equal(LanguageController.Instance.MODAL_PANEL_OK, ModalPanelController.Instance.OKButtonText.text);
    }

    [Fact]
    public void ASecondPromptIsDroppedWhileTheFirstIsOpen()
    {
        int firstAnswers = 0, secondAnswers = 0;
        // A non-zero sixth argument shows the RP place and a zero seventh hides the money place.
        // With no yes action, the yes button stays hidden.
        ModalPanelController.Instance.Choice("first", "question", null, null, () => firstAnswers++, 10, 0);
        // This call arrives while the first prompt is open. Its OK action must never run.
        ModalPanelController.Instance.Choice("second", "question", null, null, () => secondAnswers++, 0, 0);
        Assert.Equal("FIRST", ModalPanelController.Instance.title.text);
        Assert.True(ModalPanelController.Instance.RPPlace.activeSelf);
        Assert.False(ModalPanelController.Instance.MoneyPlace.activeSelf);
        Assert.False(game.Buttons["yes"].gameObject.activeSelf);

        Click("ok");
        Assert.Equal(1, firstAnswers);
        Assert.Equal(0, secondAnswers);
    }

    [Fact]
    public void YesUnlocksOnceTheMoneyReachesItsThreshold()
    {
        int yes = 0;
        ModalPanelController.Instance.Choice("buy", "question", () => yes++, () => { }, null, 0, 1000, yesThreshold: 1000);
        // At 999 the money is below the threshold of 1000, so yes is ignored. Each wait lets the
        // panel recheck the money.
        MoneyController.Instance.money = 999;
        Wait(1);
        Click("yes");
        Assert.Equal(0, yes);

        MoneyController.Instance.money = 1000;
        Wait(1);
        Click("yes");
        Assert.Equal(1, yes);
        // Answering yes clears the threshold to -1.
        Assert.Equal(-1, ModalPanelController.Instance.YesButtonThreshold);
    }
}
