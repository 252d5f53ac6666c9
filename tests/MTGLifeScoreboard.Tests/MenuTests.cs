/*
 * Drives the main menu through the console phone, calling Start again to build a new App on the
 * same data folder, as a later run of the app would. The tests check that the player and counter
 * buttons draw the saved settings and keep changes across starts. They also check that starting
 * and resuming games show the scoreboard and an ad, when the rate prompt appears, and that a reset
 * from the settings page is drawn and saved.
 */
using System.Collections.Generic;
using Xunit;

namespace MTGLifeScoreboard.Tests
{
    public class MenuTests : AppTest
    {
        /// <summary>
        /// A selected button prints with these colours; an unselected player button prints
        /// background #33000000.
        /// </summary>
        const string Active = "text #FFFFFFFF background #FF000000";

        // One return to the menu from the settings page
        void ShowMenuAgain()
        {
            // Each round trip through the settings page counts as one more showing of the menu.
            Do("tap settingsButton", "tap SettingsButton");
        }

        [Fact]
        public void FirstStartDrawsTheDefaultSettings()
        {
            Start();
            Assert.EndsWith(Active, Shown("p2Button"));
            Assert.Contains("background #33000000", Shown("p1Button"));
            Assert.Contains("background #33000000", Shown("p4Button"));
            Assert.EndsWith("background #B2000000", Shown("energyButton"));
            Assert.EndsWith("background #FF000000 image poison.png", Shown("poisonButtonImg"));
            Assert.Null(Shown("resumeGameButton"));
        }

        [Fact]
        public void PlayerButtonIsSavedForTheNextStart()
        {
            Start();
            Do("tap p3Button");
            Assert.EndsWith(Active, Shown("p3Button"));
            Assert.Contains("background #33000000", Shown("p2Button"));
            Start();
            Assert.EndsWith(Active, Shown("p3Button"));
        }

        [Fact]
        public void CounterButtonsToggleAndAreSaved()
        {
            Start();
            Do("tap planewButton");
            Assert.EndsWith("background #33000000", Shown("planewButton"));
            // After the tap the planeswalker image's background turns clear, and the next start
            // draws it the same way, so the toggle was saved.
            Assert.EndsWith("background #00000000 image planew.png", Shown("planewButtonImg"));
            Start();
            Assert.EndsWith("background #00000000 image planew.png", Shown("planewButtonImg"));
            Do("tap planewButton");
            Assert.EndsWith("background #FF000000 image planew.png", Shown("planewButtonImg"));
        }

        [Fact]
        public void StartGameCompletesTheLastOneAndShowsAnAd()
        {
            Start();
            Do("tap startGameButton");
            Assert.Equal("ScoreBoard", Page);
            Assert.Contains("ad: interstitial ca-app-pub-0000000000000000/0000000000", output.ToString());
            Do("tap settingsButton");
            Assert.NotNull(Shown("resumeGameButton"));
            Do("tap startGameButton", "tap settingsButton", "tap historyButton");
            Assert.Equal("In Progress", Text("card1statusVal"));
            Assert.Equal("Completed", Text("card2statusVal"));
        }

        [Fact]
        public void ResumeGameAfterANewStartShowsTheSavedGame()
        {
            Start();
            // Swiping left on p2lifecount takes player 2 from 20 to 19 before the test leaves the
            // scoreboard.
            Do("tap startGameButton", "swipe p2lifecount left", "tap settingsButton");
            Start();
            Do("tap resumeGameButton");
            Assert.Equal("ScoreBoard", Page);
            Assert.StartsWith("p2lifecount \"19\"", Shown("p2lifecount"));
            // The captured output gathers both starts, so two ad lines mean one for the new game
            // and one for the resume.
            Assert.Equal(2, output.ToString().Split("ad: interstitial").Length - 1);
        }

        [Fact]
        public void RatePromptShowsAtEverySeventhShowingAndNotNowDoublesIt()
        {
            Start();
            List<int> prompts = new List<int>();
            for (int showing = 1; showing <= 30; showing++)
            {
                ShowMenuAgain();
                if (Shown("rateMeGrid") != null)
                {
                    prompts.Add(showing);
                    Do("tap notNowButton");
                    Assert.Null(Shown("rateMeGrid"));
                }
            }
            // The prompt first shows on the 7th showing. After each "Not now" the showing that
            // brings it back doubles, to 14 and then 28, so 30 showings see it three times.
            Assert.Equal(new[] { 7, 14, 28 }, prompts);
        }

        [Fact]
        public void RateOpensGooglePlayAndStopsThePrompt()
        {
            Start();
            Do("tap rateButton");
            // After rating, 14 more showings, which pass the 7th and 14th, never show the prompt.
            Assert.Contains("browser: https://play.google.com/store/apps/details?id=com.quavetra.mtglifescoreboard", output.ToString());
            for (int showing = 1; showing <= 14; showing++)
            {
                ShowMenuAgain();
                Assert.Null(Shown("rateMeGrid"));
            }
        }

        [Fact]
        public void SettingsComingBackAreDrawnAndSaved()
        {
            Start();
            // The reset, confirmed with "yes", returns to the menu with two players and energy
            // drawn as on first start, and the next start draws the same.
            Do("tap p4Button", "tap energyButton", "tap settingsButton", "tap resetButton", "yes");
            Assert.Equal("MainPage", Page);
            Assert.EndsWith(Active, Shown("p2Button"));
            Assert.EndsWith("background #B2000000", Shown("energyButton"));
            Start();
            Assert.EndsWith(Active, Shown("p2Button"));
        }
    }
}
