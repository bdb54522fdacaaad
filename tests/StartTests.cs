/*
 * Tests that a fresh start shows English texts and new-game values, signs in, and autosaves after
 * a wait. They also check that the language follows the device UI culture when a matching
 * localization file exists, and that the frame rate is capped while the shadows choice survives a
 * restart. The game, Restart and Wait come from GameTest.
 */
using System;
using System.Globalization;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void NewGameStartsInEnglishWithNewGameValuesSignsInAndAutosaves()
    {
        Assert.Equal("OK", LanguageController.Instance.MODAL_PANEL_OK);
        Assert.Equal("BUY $1.99", IAPController.Instance.PaintBuyText.text);
        Assert.Equal(0, MoneyController.Instance.researchPoints);
        Assert.Equal(0, MoneyController.Instance.money);
        Assert.Equal(5, MoneyController.Instance.rppt);
        Assert.Equal(999f, GameController.Instance.trackRecord);
        Assert.Equal(1, GameController.Instance.noOfDaysInARow);
        Assert.Equal(1, StatsController.Instance.Stats.noOfGameStarts);
        Assert.True(PlayGamesPlatform.Instance.authenticated);

        // The key goes through EncryptDecrypt before lookup. It must be absent at start and
        // present once autoSaveTime plus one has passed.
        Assert.False(PlayerPrefs.HasKey(Extensions.EncryptDecrypt("scAuto")));
        Wait(SaveController.Instance.autoSaveTime + 1);
        Assert.True(PlayerPrefs.HasKey(Extensions.EncryptDecrypt("scAuto")));
    }

    [Fact]
    public void DeviceLanguageIsUsedWhenAFileFitsIt()
    {
        string folder = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization");
        string french = Path.Combine(folder, "Language.fr.txt");
        // The French file is a copy of the English one with only the OK text changed, so the
        // asserted text shows which file was loaded.
        File.WriteAllText(french, File.ReadAllText(Path.Combine(folder, "Language.en.txt")).Replace("ModalPanel.OK=OK", "ModalPanel.OK=D'ACCORD"));
        CultureInfo culture = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            Restart();
            Assert.Equal("D'ACCORD", LanguageController.Instance.MODAL_PANEL_OK);

            // A new scene on the same prefs path, with startWithDefaultLanguage set before Start,
            // stays in English even under a French culture.
            game = new GameScene(prefsPath);
            UnityEngine.Object.FindObjectOfType<LanguageController>().startWithDefaultLanguage = true;
            game.Start();
            Assert.Equal("OK", LanguageController.Instance.MODAL_PANEL_OK);

            // No German file is written, so this start falls back to English.
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            Restart();
            Assert.Equal("OK", LanguageController.Instance.MODAL_PANEL_OK);
        }
        finally
        {
            // Restoring the culture and deleting the French file leaves later tests with only the
            // English file.
            CultureInfo.CurrentUICulture = culture;
            File.Delete(french);
        }
    }

    [Fact]
    public void FrameRateIsCappedAndTheShadowsSettingIsSaved()
    {
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.Equal(0, QualitySettings.shadowDistance);

        game.ShadowsToggle.isOn = true;
        Assert.Equal(2000, QualitySettings.shadowDistance);
        // The scene is paused before Restart, and the toggle and the 2000 shadow distance are then
        // expected after the restart.
        game.Scene.Pause(true);
        Restart();

        Assert.True(game.ShadowsToggle.isOn);
        Assert.Equal(2000, QualitySettings.shadowDistance);
    }
}
