/*
 * Drives the scoreboard through AppTest's scripted steps. Each test starts a game for a player
 * count and an optional menu tap, performs taps and swipes, then checks controls through Shown and
 * Text. Shown gives a control's description, or null when the control is hidden. Resume leaves the
 * board through settings, restarts with Start and resumes, so any assertion after it checks state
 * that outlived a restart. Preset must come before StartGame so that counts begin from the stored
 * defaults.
 */
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace MTGLifeScoreboard.Tests
{
    public class ScoreBoardTests : AppTest
    {
        /// <summary>
        /// Order matters: the player count button, then the optional menu tap such as a counter
        /// toggle, then startGameButton, because the menu tap shapes the board before the game
        /// starts.
        /// </summary>
        void StartGame(int players = 2, string menuTap = null)
        {
            Start();
            Do("tap p" + players + "Button");
            if (menuTap != null)
            {
                Do(menuTap);
            }
            Do("tap startGameButton");
        }

        void Resume()
        {
            Do("tap settingsButton");
            Start();
            Do("tap resumeGameButton");
        }

        /// <summary>
        /// Each row gives the player count, an optional menu tap, '|'-joined descriptions that the
        /// shown controls must start with, and '|'-joined names that must be hidden; for example,
        /// two players hide the three- and four-player dividers.
        /// </summary>
        [Theory]
        [InlineData(1, null, "p1lifecount \"20\" 2,5 10x4|p1planewrlabel \"PW\" 2,10 2x2", "p2name|p1planewrcount")]
        [InlineData(2, null, "p1lifecount \"20\" 2,1 10x4|p2lifecount \"20\" 2,9 10x4|p2planewblabel \"PW\" 12,14 2x2", "p3name|midV3LLine|midVBLine")]
        [InlineData(2, "tap planewButton", "p1plusfive \">>\" 4,6 6x2|p2poisoncount \"0\" 12,14 4x2", "p1planewrlabel|p2planewbcount")]
        [InlineData(3, "tap energyButton", "p3name \"Player 3\" 17,4 1x6|midV3LLine 10,3 8x1|midV3RLine 10,11 8x1|p1planewglabel \"PW\" 5,7 2x1", "p1energylabel|p3energycount|midVBLine|p4name")]
        [InlineData(4, "tap poisonButton", "p4lifecount \"20\" 10,9 5x4|midVBLine 10,7 8x1|p2energycount \"0\" 7,9 2x2", "p4poisonlabel|p1poisoncount|midV3LLine")]
        public void PlayersAndCountersAreLaidOutForTheGame(int players, string menuTap, string shown, string hidden)
        {
            StartGame(players, menuTap);
            foreach (string line in shown.Split('|'))
            {
                // The first space-separated token is the control name, and StartsWith leaves any
                // trailing colour part unchecked.
                Assert.StartsWith(line, Shown(line.Split(' ')[0]));
            }
            foreach (string name in hidden.Split('|'))
            {
                Assert.Null(Shown(name));
            }
        }

        [Fact]
        public void PlusAndMinusFiveChangeLifeAndColourIt()
        {
            StartGame();
            // Four taps take life from 20 to 0, which shows red; one plus-five then gives 5 in
            // white, while p2plusfive takes player 2 to 25.
            Do("tap p1minusfive", "tap p1minusfive", "tap p1minusfive", "tap p1minusfive");
            Assert.Equal("p1lifecount \"0\" 2,1 10x4 text #FFFF0000", Shown("p1lifecount"));
            Do("tap p1plusfive", "tap p2plusfive");
            Assert.Equal("p1lifecount \"5\" 2,1 10x4 text #FFFFFFFF", Shown("p1lifecount"));
            Resume();
            Assert.Equal("5", Text("p1lifecount"));
            Assert.Equal("25", Text("p2lifecount"));
        }

        [Fact]
        public void SwipesOnCountsLabelsAndFivesChangeByOne()
        {
            StartGame();
            // Player 1 goes 20 − 1 (left on the count) − 1 (left on minus-five) + 1 (right on
            // plus-five) = 19; swipes on p2's energy label and poison count move those counts by
            // one each.
            Do("swipe p1lifecount left", "swipe p1minusfive left", "swipe p1plusfive right", "swipe p2energylabel right", "swipe p2poisoncount left", "swipe p2planewrlabel right");
            Assert.Equal("19", Text("p1lifecount"));
            Assert.Equal("1", Text("p2energycount"));
            Assert.Equal("-1", Text("p2poisoncount"));
            // A planeswalker count that is not shown does not change
            Assert.Equal("5", Text("p2planewrcount"));
            Resume();
            Assert.Equal("19", Text("p1lifecount"));
            Assert.Equal("-1", Text("p2poisoncount"));
        }

        [Fact]
        public void CountsStayWithinMinus99And999()
        {
            Preset(Defaults(life: 997, poison: -98));
            StartGame();
            // 997 + 5 would be 1002 but stops at 999, and the right swipes leave it there; poison
            // at −98 stops at −99 after two left swipes.
            Do("tap p1plusfive", "swipe p1lifecount right", "swipe p1lifecount right", "swipe p1lifecount right");
            Do("swipe p1poisoncount left", "swipe p1poisoncount left");
            Assert.Equal("999", Text("p1lifecount"));
            Assert.Equal("-99", Text("p1poisoncount"));
        }

        [Fact]
        public void LifeIsRedAtZeroOtherCountersOnlyBelowZero()
        {
            Preset(Defaults(life: 1, poison: 1));
            StartGame();
            // Life going from 1 to 0 turns red, but poison going from 1 to 0 stays white; only the
            // next swipe, to −1, turns poison red.
            Do("swipe p1lifecount left", "swipe p1poisoncount left");
            Assert.EndsWith("text #FFFF0000", Shown("p1lifecount"));
            Assert.EndsWith("text #FFFFFFFF", Shown("p1poisoncount"));
            Do("swipe p1poisoncount left");
            Assert.EndsWith("text #FFFF0000", Shown("p1poisoncount"));
            Resume();
            Assert.EndsWith("text #FFFF0000", Shown("p1lifecount"));
        }

        [Fact]
        public void PlaneswalkerColoursShowMoveAColumnAndAreRestored()
        {
            StartGame(3);
            // With three players, tapping the red label shows its count at 2,7 and moves the label
            // up to 2,6; a second tap hides the count and the label returns to 2,7.
            Do("tap p1planewrlabel");
            Assert.StartsWith("p1planewrlabel \"PW\" 2,6 2x1", Shown("p1planewrlabel"));
            Assert.StartsWith("p1planewrcount \"5\" 2,7 2x1", Shown("p1planewrcount"));
            // The green label tapped here must come back after the restart with the same shifted
            // layout.
            Do("tap p1planewrlabel", "tap p1planewglabel");
            Assert.StartsWith("p1planewrlabel \"PW\" 2,7 2x1", Shown("p1planewrlabel"));
            Assert.Null(Shown("p1planewrcount"));
            Resume();
            Assert.StartsWith("p1planewglabel \"PW\" 5,6 2x1", Shown("p1planewglabel"));
            Assert.StartsWith("p1planewgcount \"5\" 5,7 2x1", Shown("p1planewgcount"));
        }

        [Fact]
        public void PlaneswalkerLabelKeepsItsPlaceWithTwoPlayers()
        {
            // With two players the label stays at 2,14 and its count appears beside it at 4,14,
            // instead of the label shifting.
            StartGame(2);
            Do("tap p2planewrlabel");
            Assert.StartsWith("p2planewrlabel \"PW\" 2,14 2x2", Shown("p2planewrlabel"));
            Assert.StartsWith("p2planewrcount \"5\" 4,14 3x2", Shown("p2planewrcount"));
        }

        [Fact]
        public void CoinTurnsThenBothSidesHide()
        {
            StartGame();
            // A fair coin turns 2 or 3 times, so it ends on either face; 4 turns would favour the tail
            for (int flip = 0; flip < 3; flip++)
            {
                // Cleared for each flip so that only this flip's turn lines are counted.
                output.GetStringBuilder().Clear();
                Do("tap coinFlipButton");
                Assert.Null(Shown("coinImgTail"));
                Assert.Null(Shown("coinImgHead"));
                string[] turns = output.ToString().Split('\n').Where(line => line.StartsWith("turn: ")).ToArray();
                // Each turn writes two lines, a 90 then a 360, so 2 or 3 turns give 4 or 6 lines.
                Assert.Contains(turns.Length, new[] { 4, 6 });
                for (int i = 0; i < turns.Length; i++)
                {
                    // (i + 1) / 2 % 2 gives tail, head, head, tail, tail, head for i = 0 to 5, so
                    // each turn's 360 line and the next turn's 90 line name the same face.
                    string face = (i + 1) / 2 % 2 == 0 ? "coinImgTail" : "coinImgHead";
                    Assert.Equal("turn: " + face + (i % 2 == 0 ? " 90" : " 360"), turns[i]);
                }
            }
        }

        [Fact]
        public void BackKeepsTheBoardForResume()
        {
            StartGame();
            // The board instance is kept to check that resuming returns the very same page, with
            // its life at 20 + 1 = 21.
            Page board = phone.Page;
            Do("swipe p1lifecount right", "tap settingsButton");
            Assert.Equal("MainPage", Page);
            Do("tap resumeGameButton");
            Assert.Same(board, phone.Page);
            Assert.Equal("21", Text("p1lifecount"));
        }

        [Fact]
        public void EndGameAsksThenCompletesTheGame()
        {
            StartGame();
            Do("tap endGameButton");
            Assert.Contains("alert: End Game? | Would you like to end the game? | Yes / No", phone.Screen());
            // Answering no leaves the board in place; yes ends the game, and the resume button
            // stays gone even after a restart.
            Do("no");
            Assert.Equal("ScoreBoard", Page);
            Do("tap endGameButton", "yes");
            Assert.Equal("MainPage", Page);
            Assert.Null(Shown("resumeGameButton"));
            Start();
            Assert.Null(Shown("resumeGameButton"));
        }
    }
}
