/*
 * Covers the settings page. OpenSettings optionally stores settings with Preset before Start, then
 * opens the page, so its fields show those stored values. Tests change the defaults with the minus
 * and plus buttons or by typing, then leave with SaveButton, resetButton or SettingsButton. Each
 * test then reopens the page or starts a game to see which changes persisted.
 */
using Xamarin.Forms;
using Xunit;

namespace MTGLifeScoreboard.Tests
{
    public class SettingsTests : AppTest
    {
        /// <summary>
        /// Preset is applied before Start; with no preset, the tests expect built-in values such as
        /// life 20 and "Player 2".
        /// </summary>
        void OpenSettings(Settings preset = null)
        {
            if (preset != null)
            {
                Preset(preset);
            }
            Start();
            Do("tap settingsButton");
        }

        [Fact]
        public void ShowsTheCurrentDefaultsAndNames()
        {
            // Only life, poison and player 3's name are set here; the test expects energy 0,
            // planeswalker 5 and "Player 4" for the rest.
            Settings saved = Defaults(life: 30, poison: 2);
            saved.player3Name = "Chandra";
            OpenSettings(saved);
            Assert.Equal("SettingsPage", Page);
            Assert.StartsWith("defaultLifeCount \"30\"", Shown("defaultLifeCount"));
            Assert.StartsWith("defaultEnergyCount \"0\"", Shown("defaultEnergyCount"));
            Assert.StartsWith("defaultPoisonCount \"2\"", Shown("defaultPoisonCount"));
            Assert.StartsWith("defaultPlanewCount \"5\"", Shown("defaultPlanewCount"));
            Assert.StartsWith("player3Name \"Chandra\"", Shown("player3Name"));
            Assert.StartsWith("player4Name \"Player 4\"", Shown("player4Name"));
        }

        [Fact]
        public void MinusAndPlusChangeByOneWithinBounds()
        {
            OpenSettings(Defaults(life: 998, poison: -98));
            // 998 + 2 stops at 999 and −98 − 2 stops at −99; energy may go below zero to −1, and
            // planeswalker rises from 5 to 6.
            Do("tap defaultLifePlus", "tap defaultLifePlus", "tap defaultPoisonMinus", "tap defaultPoisonMinus", "tap defaultEnergyMinus", "tap defaultPlanewPlus");
            Assert.Equal("999", Text("defaultLifeCount"));
            Assert.Equal("-99", Text("defaultPoisonCount"));
            Assert.Equal("-1", Text("defaultEnergyCount"));
            Assert.Equal("6", Text("defaultPlanewCount"));
        }

        [Fact]
        public void SavedNamesAndCountsStartTheNextGame()
        {
            OpenSettings();
            // Once saved, 20 − 1 = 19 becomes the starting life; Start restarts the app, so the
            // name and count must have been stored.
            Do("type player1Name Jace Beleren", "tap defaultLifeMinus", "tap SaveButton");
            Assert.Equal("MainPage", Page);
            Start();
            Do("tap startGameButton");
            Assert.StartsWith("p1name \"Jace Beleren\"", Shown("p1name"));
            Assert.Equal("19", Text("p1lifecount"));
        }

        [Fact]
        public void ResetAsksAndRestoresDefaultsButKeepsHasRated()
        {
            Settings saved = Defaults(life: 40, hasRated: true);
            saved.player1Name = "Liliana";
            OpenSettings(saved);
            Do("tap resetButton");
            Assert.Contains("alert: Reset Settings? | Would you like to reset all settings? | Yes / No", phone.Screen());
            Do("no");
            Assert.Equal("SettingsPage", Page);
            Do("tap resetButton", "yes");
            Assert.Equal("MainPage", Page);
            // Each of eight round trips must show the reset defaults, and rateMeGrid must stay
            // hidden because the preset hasRated is expected to survive the reset.
            for (int showing = 1; showing <= 8; showing++)
            {
                Do("tap settingsButton");
                Assert.Equal("20", Text("defaultLifeCount"));
                Assert.Equal("Player 1", phone.Page.FindByName<Entry>("player1Name").Text);
                // SettingsButton, with a capital S, leaves the settings page for MainPage, as
                // BackChangesNothing also relies on.
                Do("tap SettingsButton");
                Assert.Null(Shown("rateMeGrid"));
            }
        }

        [Fact]
        public void BackChangesNothing()
        {
            OpenSettings();
            // Changes left without SaveButton are dropped, so reopening still shows 20 and "Player
            // 2".
            Do("tap defaultLifePlus", "type player2Name Nissa", "tap SettingsButton");
            Assert.Equal("MainPage", Page);
            Do("tap settingsButton");
            Assert.Equal("20", Text("defaultLifeCount"));
            Assert.StartsWith("player2Name \"Player 2\"", Shown("player2Name"));
        }
    }
}
