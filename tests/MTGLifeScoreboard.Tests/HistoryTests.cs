/*
 * Drives HistoryPage through the console phone: each test plays games from the menu, opens the
 * history and checks what the screen prints for each card. The tests cover the newest-first order
 * and the counters and players each card shows. They also check that swipes and jumps stay within
 * the list, that clearing needs a confirmation, and that back returns to the menu.
 */
using Xunit;

namespace MTGLifeScoreboard.Tests
{
    public class HistoryTests : AppTest
    {
        // Plays the games one after another, each started from the menu with these taps before it
        void PlayGames(params string[] menuTaps)
        {
            Start();
            foreach (string tap in menuTaps)
            {
                // Each round makes one game: the menu tap sets it up, and startGameButton starts a
                // new game and completes the one before it. The scoreboard's settingsButton then
                // returns to the menu.
                Do(tap, "tap startGameButton", "tap settingsButton");
            }
            Do("tap historyButton");
            Assert.Equal("HistoryPage", Page);
        }

        void AssertCards(string card1Index, string card2Index)
        {
            // The host prints an element as its name followed by its quoted text; card2 shown as
            // null means the whole card is hidden.
            Assert.StartsWith("card1indexVal \"" + card1Index + "\"", Shown("card1indexVal"));
            if (card2Index == null)
            {
                Assert.Null(Shown("card2"));
            }
            else
            {
                Assert.StartsWith("card2indexVal \"" + card2Index + "\"", Shown("card2indexVal"));
            }
        }

        [Fact]
        public void ShowsTheGamesMostRecentFirstWithTheirPlayersAndCounters()
        {
            // Game 1 has four players and energy. Tapping energyButton turns energy off for Game
            // 2, so card1 has no energy label or values while card2 still shows p4's energy of 0.
            PlayGames("tap p4Button", "tap energyButton");
            AssertCards("Game 2", "Game 1");
            Assert.StartsWith("card1statusVal \"In Progress\"", Shown("card1statusVal"));
            Assert.StartsWith("card2statusVal \"Completed\"", Shown("card2statusVal"));
            Assert.Matches(@"^card1dateVal ""\d\d/\d\d/\d{4} \d\d:\d\d""", Shown("card1dateVal"));
            Assert.StartsWith("card1p3NameLabel \"Player 3\"", Shown("card1p3NameLabel"));
            Assert.StartsWith("card1p4pwblueVal \"5\"", Shown("card1p4pwblueVal"));
            Assert.Null(Shown("card1energyLabel"));
            Assert.Null(Shown("card1p2energyVal"));
            Assert.StartsWith("card2p4energyVal \"0\"", Shown("card2p4energyVal"));
        }

        [Fact]
        public void PlayersBeyondTheGameShowNothing()
        {
            PlayGames("tap p1Button");
            AssertCards("Game 1", null);
            Assert.StartsWith("card1p1lifeVal \"20\"", Shown("card1p1lifeVal"));
            Assert.Null(Shown("card1p2NameLabel"));
            Assert.Null(Shown("card1p2lifeVal"));
        }

        [Fact]
        public void SwipesAndJumpsMoveThroughTheGamesWithinTheList()
        {
            // Seven games put Game 7 at index 0. The index then goes: left +2 to 2, plusfive to 6,
            // left stays at 6, minusten to 0, right stays at 0, plushun to 6 and minusfive to 1.
            PlayGames("tap p1Button", "tap p2Button", "tap p3Button", "tap p4Button", "tap p1Button", "tap p2Button", "tap p3Button");
            Do("swipe card1 left");
            AssertCards("Game 5", "Game 4");
            Do("tap plusfive");
            AssertCards("Game 1", null);
            Do("swipe card1 left");
            AssertCards("Game 1", null);
            Do("tap minusten");
            AssertCards("Game 7", "Game 6");
            Do("swipe card2 right");
            AssertCards("Game 7", "Game 6");
            Do("tap plushun", "tap minusfive");
            AssertCards("Game 6", "Game 5");
        }

        [Fact]
        public void ClearAsksThenEmptiesTheHistory()
        {
            PlayGames("tap p2Button");
            Do("tap clearButton");
            Assert.Contains("alert: Clear History? | Would you like to clear all games? | Yes / No", phone.Screen());
            Do("no");
            Assert.Equal("HistoryPage", Page);
            Do("tap clearButton", "yes");
            Assert.Equal("MainPage", Page);
            Assert.Null(Shown("resumeGameButton"));
            Do("tap historyButton");
            Assert.Null(Shown("card1"));
            // After clearing, the next game started is numbered Game 1 again.
            Do("tap SettingsButton", "tap startGameButton", "tap settingsButton", "tap historyButton");
            AssertCards("Game 1", null);
        }

        [Fact]
        public void BackReturnsToTheMenu()
        {
            PlayGames("tap p2Button");
            Do("tap SettingsButton");
            Assert.Equal("MainPage", Page);
            Assert.NotNull(Shown("resumeGameButton"));
        }

        [Fact]
        public void NoGamesShowNoCard()
        {
            PlayGames();
            Assert.Null(Shown("card1"));
            Assert.Null(Shown("card2"));
        }
    }
}
