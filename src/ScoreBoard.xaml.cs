/*
 * Runs a life-counter page for up to four players. The constructor copies names and counter values
 * from a Game into labels, places each player's views on a grid by player count and the game's
 * show flags, and restores the planeswalker counters the game marked as shown. Touch handlers then
 * change values in the Game, by five on the life buttons or by one on a left or right swipe. They
 * refresh the matching label and its colour, then write the whole Game back through AppDB. All
 * handlers share the buttonActive flag, so while one runs, including across its awaits, the others
 * return without acting.
 */
using System;
using System.Threading;
using Xamarin.Essentials;
using System.Timers;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SQLite;

namespace MTGLifeScoreboard
{
    public partial class ScoreBoard : ContentPage
    {
        /// <summary>
        /// The game shown on this page. Every handler changes this same object and then passes it
        /// to updateGame, so the page and the stored record stay in step.
        /// </summary>
        private Game loadedGame;
        /// <summary>
        /// Store used to save loadedGame after each change and before leaving the page.
        /// </summary>
        private AppDB appDBConnection;
        /// <summary>
        /// Shared busy flag. Each handler returns at once while it is true, so two taps or swipes
        /// never change values at the same time. The async handlers keep it true across their
        /// awaits.
        /// </summary>
        private bool buttonActive;
        /// <summary>
        /// True while the coin animation runs. coinFlipButton_Released checks it in addition to
        /// buttonActive.
        /// </summary>
        private bool flippingCoin;

        /// <summary>
        /// Expects a game whose noOfPlayers is 1 to 4. Counters for all four players are filled
        /// even when fewer play, but only the players present are laid out.
        /// </summary>
        public ScoreBoard(Game game, AppDB appDB)
        {
            // Must run first, since it creates the XAML views that every later line reads or
            // moves.
            InitializeComponent();
            loadedGame = game;
            appDBConnection = appDB;
            buttonActive = false;
            flippingCoin = false;

            //Names and counters of the game
            p1name.Text = loadedGame.p1name;
            p2name.Text = loadedGame.p2name;
            p3name.Text = loadedGame.p3name;
            p4name.Text = loadedGame.p4name;
            for (int playerNo = 1; playerNo <= 4; playerNo++)
            {
                // Six counters for each of four players, 24 labels in all. Each label name is p,
                // the player number and the suffix, so player 2's poison is p2poisoncount.
                foreach (string counterName in new string[] { "lifecount", "energycount", "poisoncount", "planewrcount", "planewgcount", "planewbcount" })
                {
                    // FindByName returns an object; the cast expects each such name to be a Label
                    // in the XAML.
                    Label counter = (Label)FindByName("p" + playerNo + counterName);
                    // The value is looked up by the label's StyleId, not by the name built above,
                    // so the two have to agree for the right value to appear.
                    int count = loadedGame.getValByIdName(counter.StyleId);
                    counter.Text = Convert.ToString(count);
                    //Coloured as the swipes colour them
                    if (count < 0 || (count <= 0 && counterName.Contains("life")))
                    {
                        // Red marks any negative counter and also a life total of zero. So life 0
                        // is red, poison 0 stays white and energy -1 is red. OnSwiped uses the
                        // same rule.
                        counter.TextColor = Color.Red;
                    }
                    else
                    {
                        counter.TextColor = Color.White;
                    }
                }
            }

            //Places the players of the game
            movePlayer1();
            // Each present player is placed in turn. A player beyond noOfPlayers keeps the
            // position and visibility the XAML gives it.
            if (loadedGame.noOfPlayers >= 2)
            {
                movePlayer2();
            }
            if (loadedGame.noOfPlayers >= 3)
            {
                movePlayer3();
            }
            // Player 4 is placed only when there are exactly four players, so the checks above
            // cover the counts 1 to 4.
            if (loadedGame.noOfPlayers == 4)
            {
                movePlayer4();
            }

            //Shows again the planeswalker counters the game saved as shown
            if (loadedGame.p1planewShowRed)
            {
                // This restoring must come after the layout above, because changeIndivPlanewVis
                // moves a label one column left of where the layout put it. Each call also writes
                // the flag back and saves the game, once per restored counter.
                changeIndivPlanewVis(1, "red", true);
            }
            if (loadedGame.p1planewShowGreen)
            {
                changeIndivPlanewVis(1, "green", true);
            }
            if (loadedGame.p1planewShowBlue)
            {
                changeIndivPlanewVis(1, "blue", true);
            }
            if (loadedGame.p2planewShowRed)
            {
                changeIndivPlanewVis(2, "red", true);
            }
            if (loadedGame.p2planewShowGreen)
            {
                changeIndivPlanewVis(2, "green", true);
            }
            if (loadedGame.p2planewShowBlue)
            {
                changeIndivPlanewVis(2, "blue", true);
            }
            if (loadedGame.p3planewShowRed)
            {
                changeIndivPlanewVis(3, "red", true);
            }
            if (loadedGame.p3planewShowGreen)
            {
                changeIndivPlanewVis(3, "green", true);
            }
            if (loadedGame.p3planewShowBlue)
            {
                changeIndivPlanewVis(3, "blue", true);
            }
            if (loadedGame.p4planewShowRed)
            {
                changeIndivPlanewVis(4, "red", true);
            }
            if (loadedGame.p4planewShowGreen)
            {
                changeIndivPlanewVis(4, "green", true);
            }
            if (loadedGame.p4planewShowBlue)
            {
                changeIndivPlanewVis(4, "blue", true);
            }
        }

        /// <summary>
        /// Places player 1's views. With one or two players the block fills the full height, with
        /// life on rows 2 to 11. With three or four, player 1 takes the top-left quarter, rows 2 to
        /// 9 and columns 0 to 7.
        /// </summary>
        private void movePlayer1()
        {
            if (loadedGame.noOfPlayers <= 2)
            {
                //With one player the board's middle, else the left half
                int col = (loadedGame.noOfPlayers == 1) ? 4 : 0;
                // With planeswalker counters on, the player's block narrows from 8 columns to 6,
                // and columns col+6 and col+7 hold the three planeswalker labels. For two players
                // col is 0, so those are columns 6 and 7.
                if (loadedGame.planewShow){
                    setViewLayout(p1name, 16, col, 2, 6, true);
                    //Energy
                    if (loadedGame.energyShow){
                        // Energy and poison share row 12 with a one-column label and a two-column
                        // count: energy at col and col+1, poison at col+3 and col+4.
                        setViewLayout(p1energylabel, 12, col, 4, 1, true);
                        setViewLayout(p1energycount, 12, col + 1, 4, 2, true);
                    }
                    //Poison
                    if (loadedGame.poisonShow){
                        setViewLayout(p1poisonlabel, 12, col + 3, 4, 1, true);
                        setViewLayout(p1poisoncount, 12, col + 4, 4, 2, true);
                    }
                    // Life spans col+1 to col+4, between minus five at col and plus five at col+5.
                    setViewLayout(p1lifecount, 2, col + 1, 10, 4, true);
                    setViewLayout(p1minusfive, 4, col, 6, 1, true);

                    setViewLayout(p1plusfive, 4, col + 5, 6, 1, true);
                    //PLANEWALK
                    setViewLayout(p1planewrlabel, 2, col + 6, 2, 2, true);
                    // Planeswalker counts are placed here but hidden until changeIndivPlanewVis
                    // shows them. In this layout each count sits two rows below its label, so
                    // showing it needs no column shift.
                    setViewLayout(p1planewrcount, 4, col + 6, 3, 2, false);
                    setViewLayout(p1planewglabel, 7, col + 6, 2, 2, true);
                    setViewLayout(p1planewgcount, 9, col + 6, 3, 2, false);
                    setViewLayout(p1planewblabel, 12, col + 6, 2, 2, true);
                    setViewLayout(p1planewbcount, 14, col + 6, 3, 2, false);
                }
                else {
                    // Without planeswalker counters every element is two columns wide, so the
                    // block still spans 8 columns: minus five at col, life at col+2, plus five at
                    // col+6.
                    setViewLayout(p1name, 16, col, 2, 8, true);
                    //Energy
                    if (loadedGame.energyShow){
                        setViewLayout(p1energylabel, 12, col, 4, 2, true);
                        setViewLayout(p1energycount, 12, col + 2, 4, 2, true);
                    }
                    //Poison
                    if (loadedGame.poisonShow){
                        setViewLayout(p1poisonlabel, 12, col + 4, 4, 2, true);
                        setViewLayout(p1poisoncount, 12, col + 6, 4, 2, true);
                    }
                    setViewLayout(p1lifecount, 2, col + 2, 10, 4, true);
                    setViewLayout(p1minusfive, 4, col, 6, 2, true);

                    setViewLayout(p1plusfive, 4, col + 6, 6, 2, true);
                }
            }
            else{
                // Three or four players: player 1 takes the top-left block, with the name on row 9
                // and the energy and poison row on row 7.
                if (loadedGame.planewShow){
                    setViewLayout(p1name, 9, 0, 1, 6, true);
                    //Energy
                    if (loadedGame.energyShow){
                        // Same split as the full-height layout, but two rows tall on row 7: energy
                        // at columns 0 and 1, poison at 3 and 4.
                        setViewLayout(p1energylabel, 7, 0, 2, 1, true);
                        setViewLayout(p1energycount, 7, 1, 2, 2, true);
                    }
                    //Poison
                    if (loadedGame.poisonShow){
                        setViewLayout(p1poisonlabel, 7, 3, 2, 1, true);
                        setViewLayout(p1poisoncount, 7, 4, 2, 2, true);
                    }
                    setViewLayout(p1lifecount, 2, 1, 5, 4, true);
                    setViewLayout(p1minusfive, 3, 0, 3, 1, true);

                    setViewLayout(p1plusfive, 3, 5, 3, 1, true);
                    //PLANEWALK
                    setViewLayout(p1planewrlabel, 2, 7, 2, 1, true);
                    // Here each count shares its label's cell in column 7. When the count is
                    // shown, changeIndivPlanewVis moves the label to column 6 so both fit side by
                    // side.
                    setViewLayout(p1planewrcount, 2, 7, 2, 1, false);
                    setViewLayout(p1planewglabel, 5, 7, 2, 1, true);
                    setViewLayout(p1planewgcount, 5, 7, 2, 1, false);
                    setViewLayout(p1planewblabel, 8, 7, 2, 1, true);
                    setViewLayout(p1planewbcount, 8, 7, 2, 1, false);
                }
                else {
                    setViewLayout(p1name, 9, 0, 1, 8, true);
                    //Energy
                    if (loadedGame.energyShow){
                        setViewLayout(p1energylabel, 7, 0, 2, 2, true);
                        setViewLayout(p1energycount, 7, 2, 2, 2, true);
                    }
                    //Poison
                    if (loadedGame.poisonShow){
                        setViewLayout(p1poisonlabel, 7, 4, 2, 2, true);
                        setViewLayout(p1poisoncount, 7, 6, 2, 2, true);
                    }
                    setViewLayout(p1lifecount, 2, 2, 5, 4, true);
                    setViewLayout(p1minusfive, 3, 0, 3, 2, true);

                    setViewLayout(p1plusfive, 3, 6, 3, 2, true);
                }
            }
        }

        /// <summary>
        /// Player 2 mirrors player 1 in the right half, starting at column 8 instead of 0. With two
        /// players it fills the full height; otherwise it takes the top-right block.
        /// </summary>
        private void movePlayer2()
        {
            if (loadedGame.noOfPlayers == 2)
            {
                if (loadedGame.planewShow){
                    // The name spans columns 8 to 13 on rows 16 and 17, leaving columns 14 and 15
                    // for the planeswalker labels.
                    setViewLayout(p2name, 16, 8, 2, 6, true);
                    //Show Energy Labels?
                    if (loadedGame.energyShow){
                        setViewLayout(p2energylabel, 12, 8, 4, 1, true);
                        setViewLayout(p2energycount, 12, 9, 4, 2, true); 
                    }
                    //Show Poison Labels?
                    if (loadedGame.poisonShow){
                        setViewLayout(p2poisonlabel, 12, 11, 4, 1, true);
                        setViewLayout(p2poisoncount, 12, 12, 4, 2, true);
                    }
                    setViewLayout(p2lifecount, 2, 9, 10, 4, true);
                    setViewLayout(p2minusfive, 4, 8, 6, 1, true);

                    setViewLayout(p2plusfive, 4, 13, 6, 1, true);
                    //PLANEWALK
                    setViewLayout(p2planewrlabel, 2, 14, 2, 2, true);
                    // Labels sit in column 14 with their hidden counts below them, matching player
                    // 1's columns 6 and 7 shifted by 8.
                    setViewLayout(p2planewrcount, 4, 14, 3, 2, false);
                    setViewLayout(p2planewglabel, 7, 14, 2, 2, true);
                    setViewLayout(p2planewgcount, 9, 14, 3, 2, false);
                    setViewLayout(p2planewblabel, 12, 14, 2, 2, true);
                    setViewLayout(p2planewbcount, 14, 14, 3, 2, false);
                }
                else {
                    // Without planeswalker counters the name spans all of columns 8 to 15.
                    setViewLayout(p2name, 16, 8, 2, 8, true);
                    
                    if (loadedGame.energyShow){
                        setViewLayout(p2energylabel, 12, 8, 4, 2, true);
                        setViewLayout(p2energycount, 12, 10, 4, 2, true);
                    }
                    if (loadedGame.poisonShow){
                        setViewLayout(p2poisonlabel, 12, 12, 4, 2, true);
                        setViewLayout(p2poisoncount, 12, 14, 4, 2, true);
                    }
                    setViewLayout(p2lifecount, 2, 10, 10, 4, true);
                    setViewLayout(p2minusfive, 4, 8, 6, 2, true);

                    setViewLayout(p2plusfive, 4, 14, 6, 2, true);
                }
            }
            else{
                if (loadedGame.planewShow){
                    setViewLayout(p2name, 9, 8, 1, 6, true);
                    //Energy
                    if (loadedGame.energyShow){
                        setViewLayout(p2energylabel, 7, 8, 2, 1, true);
                        setViewLayout(p2energycount, 7, 9, 2, 2, true);
                    }
                    //Poison
                    if (loadedGame.poisonShow){
                        setViewLayout(p2poisonlabel, 7, 11, 2, 1, true);
                        setViewLayout(p2poisoncount, 7, 12, 2, 2, true);
                    }
                    setViewLayout(p2lifecount, 2, 9, 5, 4, true);
                    setViewLayout(p2minusfive, 3, 8, 3, 1, true);

                    setViewLayout(p2plusfive, 3, 13, 3, 1, true);
                    //PLANEWALK
                    setViewLayout(p2planewrlabel, 2, 15, 2, 1, true);
                    // Label and count share column 15, which is player 1's column 7 plus 8, so
                    // showing the count moves the label to 14.
                    setViewLayout(p2planewrcount, 2, 15, 2, 1, false);
                    setViewLayout(p2planewglabel, 5, 15, 2, 1, true);
                    setViewLayout(p2planewgcount, 5, 15, 2, 1, false);
                    setViewLayout(p2planewblabel, 8, 15, 2, 1, true);
                    setViewLayout(p2planewbcount, 8, 15, 2, 1, false);
                }
                else {
                    setViewLayout(p2name, 9, 8, 1, 8, true);
                
                    if (loadedGame.energyShow){
                        setViewLayout(p2energylabel, 7, 8, 2, 2, true);
                        setViewLayout(p2energycount, 7, 10, 2, 2, true);
                    }
                    if (loadedGame.poisonShow){
                        setViewLayout(p2poisonlabel, 7, 12, 2, 2, true);
                        setViewLayout(p2poisoncount, 7, 14, 2, 2, true);
                    }
                    setViewLayout(p2lifecount, 2, 10, 5, 4, true);
                    setViewLayout(p2minusfive, 3, 8, 3, 2, true);

                    setViewLayout(p2plusfive, 3, 14, 3, 2, true);
                }
            }
        }

        /// <summary>
        /// Player 3 takes the lower part, rows 10 to 17. With exactly three players it is centred
        /// from column 4 between two extra divider lines. With four it takes the bottom-left block
        /// from column 0.
        /// </summary>
        private void movePlayer3()
        {
            if (loadedGame.noOfPlayers == 3)
            {
                // These two dividers flank the centred third player; the four-player case shows
                // midVBLine instead.
                midV3LLine.IsVisible = true;
                midV3RLine.IsVisible = true;
                if (loadedGame.planewShow)
                {
                    // Row 17 holds the name and row 15 the energy and poison row, below life on
                    // rows 10 to 14.
                    setViewLayout(p3name, 17, 4, 1, 6, true);
                    //Energy
                    if (loadedGame.energyShow)
                    {
                        setViewLayout(p3energylabel, 15, 4, 2, 1, true);
                        setViewLayout(p3energycount, 15, 5, 2, 2, true);
                    }
                    //Poison
                    if (loadedGame.poisonShow)
                    {
                        setViewLayout(p3poisonlabel, 15, 7, 2, 1, true);
                        setViewLayout(p3poisoncount, 15, 8, 2, 2, true);
                    }
                    setViewLayout(p3lifecount, 10, 5, 5, 4, true);
                    setViewLayout(p3minusfive, 11, 4, 3, 1, true);

                    setViewLayout(p3plusfive, 11, 9, 3, 1, true);
                    //PLANEWALK
                    setViewLayout(p3planewrlabel, 10, 11, 2, 1, true);
                    // In the centred layout the planeswalker column is 11, four more than the
                    // four-player column 7, matching the start at column 4.
                    setViewLayout(p3planewrcount, 10, 11, 2, 1, false);
                    setViewLayout(p3planewglabel, 13, 11, 2, 1, true);
                    setViewLayout(p3planewgcount, 13, 11, 2, 1, false);
                    setViewLayout(p3planewblabel, 16, 11, 2, 1, true);
                    setViewLayout(p3planewbcount, 16, 11, 2, 1, false);
                }
                else
                {
                    setViewLayout(p3name, 17, 4, 1, 8, true);
                    //Energy
                    if (loadedGame.energyShow)
                    {
                        setViewLayout(p3energylabel, 15, 4, 2, 2, true);
                        setViewLayout(p3energycount, 15, 6, 2, 2, true);
                    }
                    //Poison
                    if (loadedGame.poisonShow)
                    {
                        setViewLayout(p3poisonlabel, 15, 8, 2, 2, true);
                        setViewLayout(p3poisoncount, 15, 10, 2, 2, true);
                    }
                    setViewLayout(p3lifecount, 10, 6, 5, 4, true);
                    setViewLayout(p3minusfive, 11, 4, 3, 2, true);

                    setViewLayout(p3plusfive, 11, 10, 3, 2, true);
                }
            }
            else
            {
                // Four-player case: the same shape as player 1's quarter, moved down eight rows.
                midVBLine.IsVisible = true;
                if (loadedGame.planewShow)
                {
                    setViewLayout(p3name, 17, 0, 1, 6, true);
                    //Energy
                    if (loadedGame.energyShow)
                    {
                        setViewLayout(p3energylabel, 15, 0, 2, 1, true);
                        setViewLayout(p3energycount, 15, 1, 2, 2, true);
                    }
                    //Poison
                    if (loadedGame.poisonShow)
                    {
                        setViewLayout(p3poisonlabel, 15, 3, 2, 1, true);
                        setViewLayout(p3poisoncount, 15, 4, 2, 2, true);
                    }
                    setViewLayout(p3lifecount, 10, 1, 5, 4, true);
                    setViewLayout(p3minusfive, 11, 0, 3, 1, true);

                    setViewLayout(p3plusfive, 11, 5, 3, 1, true);
                    //PLANEWALK
                    setViewLayout(p3planewrlabel, 10, 7, 2, 1, true);
                    setViewLayout(p3planewrcount, 10, 7, 2, 1, false);
                    setViewLayout(p3planewglabel, 13, 7, 2, 1, true);
                    setViewLayout(p3planewgcount, 13, 7, 2, 1, false);
                    setViewLayout(p3planewblabel, 16, 7, 2, 1, true);
                    setViewLayout(p3planewbcount, 16, 7, 2, 1, false);
                }
                else
                {
                    setViewLayout(p3name, 17, 0, 1, 8, true);
                    //Energy
                    if (loadedGame.energyShow)
                    {
                        setViewLayout(p3energylabel, 15, 0, 2, 2, true);
                        setViewLayout(p3energycount, 15, 2, 2, 2, true);
                    }
                    //Poison
                    if (loadedGame.poisonShow)
                    {
                        setViewLayout(p3poisonlabel, 15, 4, 2, 2, true);
                        setViewLayout(p3poisoncount, 15, 6, 2, 2, true);
                    }
                    setViewLayout(p3lifecount, 10, 2, 5, 4, true);
                    setViewLayout(p3minusfive, 11, 0, 3, 2, true);

                    setViewLayout(p3plusfive, 11, 6, 3, 2, true);
                }
            }
        }

        /// <summary>
        /// Called only when noOfPlayers is 4, so there is no player-count branch. Player 4 uses
        /// player 3's four-player layout shifted right by 8 columns, with planeswalkers in column
        /// 15.
        /// </summary>
        private void movePlayer4()
        {
            //Same as Player Three
            if (loadedGame.planewShow)
            {
                setViewLayout(p4name, 17, 8, 1, 6, true);
                //Energy
                if (loadedGame.energyShow)
                {
                    setViewLayout(p4energylabel, 15, 8, 2, 1, true);
                    setViewLayout(p4energycount, 15, 9, 2, 2, true);
                }
                //Poison
                if (loadedGame.poisonShow)
                {
                    setViewLayout(p4poisonlabel, 15, 11, 2, 1, true);
                    setViewLayout(p4poisoncount, 15, 12, 2, 2, true);
                }
                setViewLayout(p4lifecount, 10, 9, 5, 4, true);
                setViewLayout(p4minusfive, 11, 8, 3, 1, true);

                setViewLayout(p4plusfive, 11, 13, 3, 1, true);
                //PLANEWALK
                setViewLayout(p4planewrlabel, 10, 15, 2, 1, true);
                setViewLayout(p4planewrcount, 10, 15, 2, 1, false);
                setViewLayout(p4planewglabel, 13, 15, 2, 1, true);
                setViewLayout(p4planewgcount, 13, 15, 2, 1, false);
                setViewLayout(p4planewblabel, 16, 15, 2, 1, true);
                setViewLayout(p4planewbcount, 16, 15, 2, 1, false);
            }
            else
            {
                setViewLayout(p4name, 17, 8, 1, 8, true);
                //Energy
                if (loadedGame.energyShow)
                {
                    setViewLayout(p4energylabel, 15, 8, 2, 2, true);
                    setViewLayout(p4energycount, 15, 10, 2, 2, true);
                }
                //Poison
                if (loadedGame.poisonShow)
                {
                    setViewLayout(p4poisonlabel, 15, 12, 2, 2, true);
                    setViewLayout(p4poisoncount, 15, 14, 2, 2, true);
                }
                setViewLayout(p4lifecount, 10, 10, 5, 4, true);
                setViewLayout(p4minusfive, 11, 8, 3, 2, true);

                setViewLayout(p4plusfive, 11, 14, 3, 2, true);
            }
        }

        /// <summary>
        /// Applies a full grid placement in one call. Row and column give the top-left cell,
        /// rowSpan and colSpan the extent, and isVisible whether the view shows.
        /// </summary>
        private void setViewLayout(View item, int rowPos, int colPos, int rowSpan, int colSpan, bool isVisible)
        {
            changeViewPosition(item, rowPos, colPos);
            changeViewSize(item, rowSpan, colSpan);
            item.IsVisible = isVisible;
        }

        private void changeViewSize(View item, int rowSpan, int colSpan)
        {
            Grid.SetColumnSpan(item, colSpan);
            Grid.SetRowSpan(item, rowSpan);
        }

        /// <summary>
        /// Row and column are attached Grid properties, so they take effect only while the view
        /// sits in a Grid.
        /// </summary>
        private void changeViewPosition(View item, int rowPos, int colPos)
        {
            Grid.SetColumn(item, colPos);
            Grid.SetRow(item, rowPos);
        }

        /// <summary>
        /// Shows or hides one planeswalker count for one player, records the choice in the game's
        /// matching flag and saves the game. A colour other than red or blue is treated as green. A
        /// player number other than 1, 2 or 3 selects player 4's views.
        /// </summary>
        private void changeIndivPlanewVis(int playerNo, string colour, bool showCounter)
        {
            if (playerNo >= 1 || playerNo <= 4)
            {
                // viewToBeEdited is the tappable label that may move; labelToBeEdited is the count
                // whose visibility changes.
                View viewToBeEdited;
                Label labelToBeEdited;
                if (playerNo == 1)
                {
                    if (colour == "red")
                    {
                        viewToBeEdited = p1planewrlabel;
                        labelToBeEdited = p1planewrcount;
                        loadedGame.p1planewShowRed = showCounter;
                    }
                    else if (colour == "blue")
                    {
                        labelToBeEdited = p1planewbcount;
                        viewToBeEdited = p1planewblabel;
                        loadedGame.p1planewShowBlue = showCounter;
                    }
                    else
                    {
                        labelToBeEdited = p1planewgcount;
                        viewToBeEdited = p1planewglabel;
                        loadedGame.p1planewShowGreen = showCounter;
                    }
                }
                else if (playerNo == 2)
                {
                    if (colour == "red")
                    {
                        labelToBeEdited = p2planewrcount;
                        viewToBeEdited = p2planewrlabel;
                        loadedGame.p2planewShowRed = showCounter;
                    }
                    else if (colour == "blue")
                    {
                        labelToBeEdited = p2planewbcount;
                        viewToBeEdited = p2planewblabel;
                        loadedGame.p2planewShowBlue = showCounter;
                    }
                    else
                    {
                        labelToBeEdited = p2planewgcount;
                        viewToBeEdited = p2planewglabel;
                        loadedGame.p2planewShowGreen = showCounter;
                    }
                }
                else if (playerNo == 3)
                {
                    if (colour == "red")
                    {
                        labelToBeEdited = p3planewrcount;
                        viewToBeEdited = p3planewrlabel;
                        loadedGame.p3planewShowRed = showCounter;
                    }
                    else if (colour == "blue")
                    {
                        labelToBeEdited = p3planewbcount;
                        viewToBeEdited = p3planewblabel;
                        loadedGame.p3planewShowBlue = showCounter;
                    }
                    else
                    {
                        labelToBeEdited = p3planewgcount;
                        viewToBeEdited = p3planewglabel;
                        loadedGame.p3planewShowGreen = showCounter;
                    }
                }
                else
                {
                    if (colour == "red")
                    {
                        labelToBeEdited = p4planewrcount;
                        viewToBeEdited = p4planewrlabel;
                        loadedGame.p4planewShowRed = showCounter;
                    }
                    else if (colour == "blue")
                    {
                        labelToBeEdited = p4planewbcount;
                        viewToBeEdited = p4planewblabel;
                        loadedGame.p4planewShowBlue = showCounter;
                    }
                    else
                    {
                        labelToBeEdited = p4planewgcount;
                        viewToBeEdited = p4planewglabel;
                        loadedGame.p4planewShowGreen = showCounter;
                    }
                }
                // In the three- and four-player layouts the label and its count share one cell, so
                // showing the count moves the label one column left and hiding moves it back.
                // Because the shift is relative, calls for one counter must alternate: a label in
                // column 7 goes to 6 on show and back to 7 on hide. With one or two players the
                // count has its own rows and nothing moves.
                if (loadedGame.noOfPlayers >= 3)
                {
                    if (showCounter){
                        Grid.SetColumn(viewToBeEdited, Grid.GetColumn(viewToBeEdited) - 1);
                    }else{
                        Grid.SetColumn(viewToBeEdited, Grid.GetColumn(viewToBeEdited) + 1);
                    }
                }
                labelToBeEdited.IsVisible = showCounter;
            }
            // Saves the game after every call, including each restore from the constructor.
            appDBConnection.updateGame(loadedGame);
        }

        /// <summary>
        /// Saves the game and goes back one page. buttonActive stays true while PopAsync is
        /// awaited, so other taps in that time are ignored.
        /// </summary>
        private async void settingsButton_Released(object sender, System.EventArgs e)
        {
            if (!buttonActive)
            {
                buttonActive = true;
                appDBConnection.updateGame(loadedGame);
                await Navigation.PopAsync();
                buttonActive = false;
            }
        }
        /// <summary>
        /// Maps a view's StyleId to its player's life label using the first two characters, p1 to
        /// p4. Any other prefix returns p1lifecount, and a StyleId shorter than two characters
        /// makes Substring throw.
        /// </summary>
        private Label getLifeCounter(string styleIDofOtherView)
        {
            Label replacementLabel = p1lifecount;
            //Finds appropriate life counter below the minus/plus 5 buttons
            switch (styleIDofOtherView.Substring(0, 2))
            {
                case "p1":
                    replacementLabel = p1lifecount;
                    break;
                case "p2":
                    replacementLabel = p2lifecount;
                    break;
                case "p3":
                    replacementLabel = p3lifecount;
                    break;
                case "p4":
                    replacementLabel = p4lifecount;
                    break;
                default:
                    break;
            }
            return replacementLabel;
        }
        /// <summary>
        /// Lowers the life total of the tapped button's player by five. The sender is cast to
        /// Label, so the button has to be a Label.
        /// </summary>
        private void minusfive_Released(object sender, EventArgs e)
        {
            //Make sure only one button at a time
            if (!buttonActive)
            {
                buttonActive = true;
                // The sender's StyleId picks the player; the life label's own StyleId is then the
                // key into the game.
                Label existingLabel = getLifeCounter(((Label)sender).StyleId);

                string idName = existingLabel.StyleId;
                // The result must lie strictly between -100 and 1000, so -99 to 999. From -94 the
                // result -99 is kept; from -96 the result -101 is dropped and the value stays -96.
                int newlifeValue = loadedGame.getValByIdName(idName) - 5;
                //Makes sure lifecounter doesn't go too high or low
                if (newlifeValue > -100 && newlifeValue < 1000)
                {
                    loadedGame.setValByIdName(idName, newlifeValue);
                    existingLabel.Text = Convert.ToString(loadedGame.getValByIdName(idName));
                    // Only life is changed here, so zero or less turns the label red.
                    if (newlifeValue <= 0)
                    {
                        existingLabel.TextColor = Color.Red;
                    }
                    else
                    {
                        existingLabel.TextColor = Color.White;
                    }
                }
                // The game is saved even when the result was out of range and nothing changed.
                appDBConnection.updateGame(loadedGame);
                buttonActive = false;
            }
        }
        /// <summary>
        /// Same as minusfive but adds 5. For example, 997 would become 1002, which is out of range,
        /// so life stays at 997.
        /// </summary>
        private void plusfive_Released(object sender, EventArgs e)
        {
            //Make sure only one button at a time
            if (!buttonActive)
            {
                buttonActive = true;
                Label existingLabel = getLifeCounter(((Label)sender).StyleId);

                string idName = existingLabel.StyleId;
                int newlifeValue = loadedGame.getValByIdName(idName) + 5;
                if (newlifeValue > -100 && newlifeValue < 1000)
                {
                    loadedGame.setValByIdName(idName, newlifeValue);
                    existingLabel.Text = Convert.ToString(loadedGame.getValByIdName(idName));
                    if (newlifeValue <= 0)
                    {
                        existingLabel.TextColor = Color.Red;
                    }
                    else
                    {
                        existingLabel.TextColor = Color.White;
                    }
                }
                appDBConnection.updateGame(loadedGame);
                buttonActive = false;
            }
        }
        /// <summary>
        /// Toggles one planeswalker count by passing the negation of its stored flag. This keeps
        /// show and hide calls alternating, as changeIndivPlanewVis needs. A StyleId that matches
        /// no case changes nothing.
        /// </summary>
        private void pwButton_Released(object sender, EventArgs e)
        {
            if (!buttonActive)
            {
                buttonActive = true;
                // The sender is the tapped planeswalker label, and its StyleId names the player
                // and colour.
                switch (((View)sender).StyleId)
                {
                    case "p1planewrlabel":
                        changeIndivPlanewVis(1, "red", !loadedGame.p1planewShowRed);
                        break;
                    case "p1planewglabel":
                        changeIndivPlanewVis(1, "green", !loadedGame.p1planewShowGreen);
                        break;
                    case "p1planewblabel":
                        changeIndivPlanewVis(1, "blue", !loadedGame.p1planewShowBlue);
                        break;
                    case "p2planewrlabel":
                        changeIndivPlanewVis(2, "red", !loadedGame.p2planewShowRed);
                        break;
                    case "p2planewglabel":
                        changeIndivPlanewVis(2, "green", !loadedGame.p2planewShowGreen);
                        break;
                    case "p2planewblabel":
                        changeIndivPlanewVis(2, "blue", !loadedGame.p2planewShowBlue);
                        break;
                    case "p3planewrlabel":
                        changeIndivPlanewVis(3, "red", !loadedGame.p3planewShowRed);
                        break;
                    case "p3planewglabel":
                        changeIndivPlanewVis(3, "green", !loadedGame.p3planewShowGreen);
                        break;
                    case "p3planewblabel":
                        changeIndivPlanewVis(3, "blue", !loadedGame.p3planewShowBlue);
                        break;
                    case "p4planewrlabel":
                        changeIndivPlanewVis(4, "red", !loadedGame.p4planewShowRed);
                        break;
                    case "p4planewglabel":
                        changeIndivPlanewVis(4, "green", !loadedGame.p4planewShowGreen);
                        break;
                    case "p4planewblabel":
                        changeIndivPlanewVis(4, "blue", !loadedGame.p4planewShowBlue);
                        break;
                }
                buttonActive = false;
            }
        }
        /// <summary>
        /// Handles swipes on counters and on the labels and buttons around them. A swipe on a
        /// counter changes it by one: left subtracts, right adds, and up or down does nothing. A
        /// swipe on any other mapped view is passed on to its counter, so a swipe on a plus or
        /// minus five button moves life by one, not five.
        /// </summary>
        private void OnSwiped(object sender, SwipedEventArgs e)
        {
            if (!buttonActive)
            {
                buttonActive = true;
                //Make sure only one button at a time
                string idName = ((View)sender).StyleId;
                
                // Views whose StyleId contains count are the counters themselves; every other view
                // goes through the switch below.
                if (idName.Contains("count"))
                {
                    // The cast to Label and the lookups run inside this try. Any exception is
                    // swallowed, leaving the counter unchanged, and the save below still runs.
                    try
                    {
                        // Check to ensure counter is visible
                        if (((Label)sender).IsVisible)
                        {
                            // Only horizontal swipes change a value; vertical ones fall through to
                            // the save with nothing changed.
                            if (e.Direction == SwipeDirection.Left || e.Direction == SwipeDirection.Right)
                            {
                                // 0 only fills the variable; the direction test above ensures one
                                // of the two branches sets it.
                                int newNumVal = 0;
                                if (e.Direction == SwipeDirection.Left)
                                {
                                    newNumVal = (loadedGame.getValByIdName(idName) - 1);
                                }
                                else if (e.Direction == SwipeDirection.Right)
                                {
                                    newNumVal = (loadedGame.getValByIdName(idName) + 1);
                                }
                                //Makes sure counter doesn't go too high or low
                                if (newNumVal > -100 && newNumVal < 1000)
                                {
                                    // Same range as minusfive, moved by one: a swipe right at 999
                                    // gives 1000, which is rejected.
                                    loadedGame.setValByIdName(idName, newNumVal);
                                    ((Label)sender).Text = Convert.ToString(loadedGame.getValByIdName(idName));
                                    if (newNumVal < 0 || (newNumVal <= 0 && idName.Contains("life")))
                                    {
                                        ((Label)sender).TextColor = Color.Red;
                                    }
                                    else
                                    {
                                        ((Label)sender).TextColor = Color.White;
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    //It checks to see which label was swiped
                    //Then calls itself again with the relevant counter behind the label, so the original code can be executed
                    buttonActive = false;

                    // buttonActive was cleared just above so the nested call passes its guard.
                    // That call updates the counter, saves and clears the flag. Control then
                    // returns here, saves once more and clears it again.
                    switch (idName)
                    {
                        //Plus/minus 5 buttons
                        case "p1minusfive":
                            {
                                // Plus and minus five buttons route to the same player's life
                                // counter.
                                OnSwiped(p1lifecount, e);
                                break;
                            }
                        case "p2minusfive":
                            {
                                OnSwiped(p2lifecount, e);
                                break;
                            }
                        case "p3minusfive":
                            {
                                OnSwiped(p3lifecount, e);
                                break;
                            }
                        case "p4minusfive":
                            {
                                OnSwiped(p4lifecount, e);
                                break;
                            }
                        case "p1plusfive":
                            {
                                OnSwiped(p1lifecount, e);
                                break;
                            }
                        case "p2plusfive":
                            {
                                OnSwiped(p2lifecount, e);
                                break;
                            }
                        case "p3plusfive":
                            {
                                OnSwiped(p3lifecount, e);
                                break;
                            }
                        case "p4plusfive":
                            {
                                OnSwiped(p4lifecount, e);
                                break;
                            }  
                        //Energy labels
                        case "p1energylabel":
                            {
                                // Energy and poison labels route to their own counters. A counter
                                // whose IsVisible is false is left unchanged by the visibility
                                // check.
                                OnSwiped(p1energycount, e);
                                break;
                            }
                        case "p3energylabel":
                            {
                                OnSwiped(p3energycount, e);
                                break;
                            }
                        case "p2energylabel":
                            {
                                OnSwiped(p2energycount, e);
                                break;
                            }
                        case "p4energylabel":
                            {
                                OnSwiped(p4energycount, e);
                                break;
                            }
                        //Poison counters
                        case "p1poisonlabel":
                            {
                                OnSwiped(p1poisoncount, e);
                                break;
                            }
                        case "p3poisonlabel":
                            {
                                OnSwiped(p3poisoncount, e);
                                break;
                            }
                        case "p2poisonlabel":
                            {
                                OnSwiped(p2poisoncount, e);
                                break;
                            }
                        case "p4poisonlabel":
                            {
                                OnSwiped(p4poisoncount, e);
                                break;
                            }
                        //PLANEWALK Handler
                        case "p1planewrlabel":
                            {
                                // Planeswalker labels route to their counts, so a swipe does
                                // nothing while that count is hidden.
                                OnSwiped(p1planewrcount, e);
                                break;
                            }
                        case "p1planewglabel":
                            {
                                OnSwiped(p1planewgcount, e);
                                break;
                            }
                        case "p1planewblabel":
                            {
                                OnSwiped(p1planewbcount, e);
                                break;
                            }
                        case "p2planewrlabel":
                            {
                                OnSwiped(p2planewrcount, e);
                                break;
                            }
                        case "p2planewglabel":
                            {
                                OnSwiped(p2planewgcount, e);
                                break;
                            }
                        case "p2planewblabel":
                            {
                                OnSwiped(p2planewbcount, e);
                                break;
                            }
                        case "p3planewrlabel":
                            {
                                OnSwiped(p3planewrcount, e);
                                break;
                            }
                        case "p3planewglabel":
                            {
                                OnSwiped(p3planewgcount, e);
                                break;
                            }
                        case "p3planewblabel":
                            {
                                OnSwiped(p3planewbcount, e);
                                break;
                            }
                        case "p4planewrlabel":
                            {
                                OnSwiped(p4planewrcount, e);
                                break;
                            }
                        case "p4planewglabel":
                            {
                                OnSwiped(p4planewgcount, e);
                                break;
                            }
                        case "p4planewblabel":
                            {
                                OnSwiped(p4planewbcount, e);
                                break;
                            }
                    }
                }
                // Both branches reach this save; for a routed swipe it follows the save made by
                // the nested call.
                appDBConnection.updateGame(loadedGame);
                buttonActive = false;
            }
        }
        /// <summary>
        /// Plays a coin flip by alternating the tail and head images. buttonActive stays true
        /// across the awaits, so other controls are ignored until the flip ends.
        /// </summary>
        private async void coinFlipButton_Released(object sender, EventArgs e)
        {
            if (!buttonActive)
            {
                buttonActive = true;
                if (!flippingCoin)
                {
                    Random r = new Random();
                    flippingCoin = true;
                    // Next(1, 3) returns 1 or 2, and the loop below runs count + 1 times, so the
                    // coin makes 2 or 3 half-turns.
                    int count = r.Next(1, 3);
                    uint timeout = 500;
                    Image img1 = coinImgTail;
                    Image img2 = coinImgHead;
                    img1.IsVisible = true;
                    // Each pass turns the visible image edge-on from 0 to 90 degrees, then shows
                    // the other image at 270 and turns it to 360, then swaps the roles. Starting
                    // from tails, 2 passes end on tails and 3 end on heads. Each pass takes 1000
                    // ms with the 500 ms timeout.
                    for (int i = 0; i <= count; i++)
                    {
                        img1.RotationY = 0;
                        // Awaiting each rotation keeps the image swap from happening before the
                        // turn has played.
                        await img1.RotateYTo(90, timeout, Easing.Linear);
                        img1.IsVisible = false;
                        img2.IsVisible = true;
                        img2.RotationY = 270;
                        await img2.RotateYTo(360, timeout, Easing.Linear);
                        Image imgTmp = img1;
                        img1 = img2;
                        img2 = imgTmp;
                    }
                    // Pauses the current thread for two seconds, then hides both images, so no
                    // face stays shown between flips.
                    Thread.Sleep(2000);
                    coinImgTail.IsVisible = false;
                    coinImgHead.IsVisible = false;
                    flippingCoin = false;
                }
                buttonActive = false;
            }
        }
        /// <summary>
        /// Asks for confirmation. On Yes the game is marked completed, saved and the page is
        /// popped; on No nothing changes and nothing is saved.
        /// </summary>
        private async void endGameButton_Released(object sender, EventArgs e)
        {
            if (!buttonActive)
            {
                buttonActive = true;
                // buttonActive stays true while the alert is open, so other taps are ignored until
                // it is answered.
                var answer = await DisplayAlert("End Game?", "Would you like to end the game?", "Yes", "No");
                if (answer == true)
                {
                    //Set game as completed and then navigate back to choose game page
                    loadedGame.completed = true;
                    appDBConnection.updateGame(loadedGame);
                    // Saving before the pop stores the completed flag before the page is left.
                    await Navigation.PopAsync();
                }
                buttonActive = false;
            }
        }
    }
}
