/*
 * Shows the saved games two at a time on the grids card1 and card2, newest first, and lets the
 * user page through them with swipes and jump labels, clear them all, or go back. The constructor
 * copies and reverses the list. Every move then goes through MoveCards, which clamps the shared
 * index and calls DisplayCard for the games at index and index + 1. DisplayCard reaches each label
 * by a name it composes, so the page's element names must keep that pattern. All handlers share
 * the buttonActive flag so that one input is handled at a time, and clearing only sets toClear and
 * pops the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace MTGLifeScoreboard
{
    public partial class HistoryPage : ContentPage
    {
        public bool toClear = false;        //Tells the main menu to clear all games
        /// <summary>
        /// Set while a handler runs, and each handler ignores input while it is true.
        /// clearButton_Released keeps it set across the awaited alert, so taps made during the
        /// alert are dropped.
        /// </summary>
        private bool buttonActive;
        private List<Game> games;           //All games, most recent first
        private int index;                  //Index of the game on card1

        /// <summary>
        /// card1 shows the game at index and card2 the one after it; DisplayCard addresses their
        /// parts by composed names such as card1p2lifeVal or card2pwredLabel.
        /// </summary>
        private Grid card1;
        private BoxView card1topLine;
        private BoxView card1bottomLine;
        private BoxView card1leftLine;
        private BoxView card1rightLine;
        private BoxView card1midLine1;
        private BoxView card1midLine2;
        private BoxView card1midLine3;
        private BoxView card1midLine4;
        private BoxView card1midLine5;
        private BoxView card1midLine6;
        private BoxView card1midbottomLine1;
        private BoxView card1midbottomLine2;
        private BoxView card1midbottomLine3;
        private BoxView card1midbottomLine4;
        private BoxView card1midbottomLine5;
        private BoxView card1midbottomLine6;
        private Label card1indexVal;
        private Label card1dateVal;
        private Label card1statusVal;
        private Label card1p1NameLabel;
        private Label card1p2NameLabel;
        private Label card1p3NameLabel;
        private Label card1p4NameLabel;
        private Label card1lifeLabel;
        private Label card1energyLabel;
        private Label card1poisonLabel;
        private Label card1planeswalkerLabel;
        private Label card1pwredLabel;
        private Label card1pwgreenLabel;
        private Label card1pwblueLabel;
        private Label card1p1lifeVal;
        private Label card1p1energyVal;
        private Label card1p1poisonVal;
        private Label card1p1pwredVal;
        private Label card1p1pwgreenVal;
        private Label card1p1pwblueVal;
        private Label card1p2lifeVal;
        private Label card1p2energyVal;
        private Label card1p2poisonVal;
        private Label card1p2pwredVal;
        private Label card1p2pwgreenVal;
        private Label card1p2pwblueVal;
        private Label card1p3lifeVal;
        private Label card1p3energyVal;
        private Label card1p3poisonVal;
        private Label card1p3pwredVal;
        private Label card1p3pwgreenVal;
        private Label card1p3pwblueVal;
        private Label card1p4lifeVal;
        private Label card1p4energyVal;
        private Label card1p4poisonVal;
        private Label card1p4pwredVal;
        private Label card1p4pwgreenVal;
        private Label card1p4pwblueVal;
        private Grid card2;
        private BoxView card2topLine;
        private BoxView card2bottomLine;
        private BoxView card2leftLine;
        private BoxView card2rightLine;
        private BoxView card2midLine1;
        private BoxView card2midLine2;
        private BoxView card2midLine3;
        private BoxView card2midLine4;
        private BoxView card2midLine5;
        private BoxView card2midLine6;
        private BoxView card2midbottomLine1;
        private BoxView card2midbottomLine2;
        private BoxView card2midbottomLine3;
        private BoxView card2midbottomLine4;
        private BoxView card2midbottomLine5;
        private BoxView card2midbottomLine6;
        private Label card2indexVal;
        private Label card2dateVal;
        private Label card2statusVal;
        private Label card2p1NameLabel;
        private Label card2p2NameLabel;
        private Label card2p3NameLabel;
        private Label card2p4NameLabel;
        private Label card2lifeLabel;
        private Label card2energyLabel;
        private Label card2poisonLabel;
        private Label card2planeswalkerLabel;
        private Label card2pwredLabel;
        private Label card2pwgreenLabel;
        private Label card2pwblueLabel;
        private Label card2p1lifeVal;
        private Label card2p1energyVal;
        private Label card2p1poisonVal;
        private Label card2p1pwredVal;
        private Label card2p1pwgreenVal;
        private Label card2p1pwblueVal;
        private Label card2p2lifeVal;
        private Label card2p2energyVal;
        private Label card2p2poisonVal;
        private Label card2p2pwredVal;
        private Label card2p2pwgreenVal;
        private Label card2p2pwblueVal;
        private Label card2p3lifeVal;
        private Label card2p3energyVal;
        private Label card2p3poisonVal;
        private Label card2p3pwredVal;
        private Label card2p3pwgreenVal;
        private Label card2p3pwblueVal;
        private Label card2p4lifeVal;
        private Label card2p4energyVal;
        private Label card2p4poisonVal;
        private Label card2p4pwredVal;
        private Label card2p4pwgreenVal;
        private Label card2p4pwblueVal;
        private Label swipelabel;
        /// <summary>
        /// moveButton_Released tells these six labels apart by the sender's StyleId, matched
        /// against these same strings.
        /// </summary>
        private Label plusfive;
        private Label minusfive;
        private Label plusten;
        private Label minusten;
        private Label plushun;
        private Label minushun;
        private Image clearButton;
        private Image SettingsButton;

        private void InitializeComponent()
        {
            __InitComponentRuntime();
        }

        public HistoryPage(List<Game> games)
        {
            InitializeComponent();
            this.games = new List<Game>(games ?? new List<Game>());     //A copy, the main menu's list keeps its order
            // Reversing the copy puts the last game passed in at index 0: passed games 1 and 2
            // show Game 2 on card1 and Game 1 on card2. A null list becomes an empty one, which
            // leaves nothing to show.
            this.games.Reverse();
            index = 0;
            // A zero move only draws the first two games; with no games both cards are hidden.
            MoveCards(0);
            buttonActive = false;
        }

        private void DisplayCard(string card, Game game)    //Fill a card with a game, or hide it when there is none.
        {
            ((Grid)FindByName(card)).IsVisible = game != null;
            // The grid's visibility is already set, so a missing game needs nothing more than this
            // early return.
            if (game == null)
            {
                return;
            }
            ((Label)FindByName(card + "indexVal")).Text = "Game " + game.Id;
            ((Label)FindByName(card + "dateVal")).Text = game.StartTime.ToString("dd/MM/yyyy HH:mm");
            ((Label)FindByName(card + "statusVal")).Text = game.completed ? "Completed" : "In Progress";
            ((Label)FindByName(card + "planeswalkerLabel")).IsVisible = game.planewShow;

            // The four arrays run in step: for row i, rows[i] names the labels, counts[i] names
            // the game's counter and shown[i] decides whether the row shows. The three
            // planeswalker rows all follow planewShow, and life always shows.
            string[] names = { game.p1name, game.p2name, game.p3name, game.p4name };
            string[] rows = { "life", "energy", "poison", "pwred", "pwgreen", "pwblue" };
            string[] counts = { "life", "energy", "poison", "planewr", "planewg", "planewb" };    //The game's counter for each row
            bool[] shown = { true, game.energyShow, game.poisonShow, game.planewShow, game.planewShow, game.planewShow };

            for (int row = 0; row < rows.Length; row++)
            {
                ((Label)FindByName(card + rows[row] + "Label")).IsVisible = shown[row];
            }
            for (int player = 1; player <= 4; player++)
            {
                // Players above noOfPlayers still get their name and values written but hidden:
                // with noOfPlayers 2, the p3 and p4 names and all their values are hidden.
                bool playing = player <= game.noOfPlayers;
                Label name = (Label)FindByName(card + "p" + player + "NameLabel");
                name.Text = names[player - 1];
                name.IsVisible = playing;
                for (int row = 0; row < rows.Length; row++)
                {
                    Label value = (Label)FindByName(card + "p" + player + rows[row] + "Val");
                    // The counter name is composed the same way; for example, player 2 on the
                    // pwred row reads "p2planewrcount".
                    value.Text = game.getValByIdName("p" + player + counts[row] + "count").ToString();
                    // A value shows only when its player plays and its row is shown, so turning
                    // energy off hides every player's energy value along with energyLabel.
                    value.IsVisible = playing && shown[row];
                }
            }
        }

        private void MoveCards(int n)       //Move through the games within the list, then show the game at index and the next one.
        {
            if (games.Count > 0)
            {
                // Math.Clamp throws when the upper bound is below the lower, so the empty case
                // skips it. With 7 games and index 0, a move of +10 gives 10, which clamps to 6; a
                // move of -10 from 2 gives -8, which clamps to 0.
                index = Math.Clamp(index + n, 0, games.Count - 1);
            }
            // ElementAtOrDefault gives null past the end, and DisplayCard turns null into a hidden
            // card; at the last index card2 is hidden.
            DisplayCard("card1", games.ElementAtOrDefault(index));
            DisplayCard("card2", games.ElementAtOrDefault(index + 1));
        }

        void cards_Swiped(object sender, SwipedEventArgs e)     //Left for older games, right for newer.
        {
            if (!buttonActive)
            {
                buttonActive = true;
                // A move of two shifts the pair of cards by a whole screen. Left gives +2, toward
                // older games since the list is newest first, and every other direction gives -2.
                MoveCards(e.Direction == SwipeDirection.Left ? 2 : -2);
                buttonActive = false;
            }
        }

        void moveButton_Released(object sender, EventArgs e)    //Jump through the games.
        {
            if (!buttonActive)
            {
                buttonActive = true;
                // A StyleId matching none of the cases moves nothing, and the flag is still reset
                // after the switch.
                switch (((View)sender).StyleId)
                {
                    case "plusfive": MoveCards(5); break;
                    case "minusfive": MoveCards(-5); break;
                    case "plusten": MoveCards(10); break;
                    case "minusten": MoveCards(-10); break;
                    case "plushun": MoveCards(100); break;
                    case "minushun": MoveCards(-100); break;
                }
                buttonActive = false;
            }
        }

        async void clearButton_Released(object sender, EventArgs e)    //Clear all games, the main menu does the clearing.
        {
            if (!buttonActive)
            {
                buttonActive = true;
                // DisplayAlert returns true for "Yes"; on "No" the page stays as it was.
                bool clear = await DisplayAlert("Clear History?", "Would you like to clear all games?", "Yes", "No");

                if (clear)
                {
                    // The flag is set before PopAsync, so it already holds when this page leaves
                    // the stack.
                    toClear = true;
                    await Navigation.PopAsync();
                }
                buttonActive = false;
            }
        }

        void SettingsButton_Released(object sender, EventArgs e)        //Back button
        {
            if (!buttonActive)
            {
                buttonActive = true;
                // PopAsync is not awaited, so buttonActive is reset as soon as the pop starts.
                Navigation.PopAsync();
                buttonActive = false;
            }
        }
    }
}
