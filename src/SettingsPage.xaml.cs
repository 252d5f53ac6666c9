/*
 * Shows the stored default counters and player names, lets the user step the counters with plus
 * and minus labels, and on save or reset builds a replacement Settings object before popping
 * itself off the navigation stack. Nothing is persisted here: the page only sets newSettings and
 * toSave for whoever reads it after it closes. The shared buttonActive flag makes the back, save
 * and reset handlers ignore each other's taps while one of them is running.
 */
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MTGLifeScoreboard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        public Settings currentSettings;        //Original settings
        /// <summary>
        /// Only the save and reset handlers set this to true, and they always assign newSettings
        /// first; while it is false, newSettings is still null.
        /// </summary>
        public bool toSave = false;              //Boolean ensuring data has been saved
        public Settings newSettings;            //A override of the original.
        private bool buttonActive;

        public SettingsPage(Settings settingsToLoad)
        {
            try
            {
                InitializeComponent();
                // currentSettings must be assigned before DisplaySettings runs, because
                // DisplaySettings reads every value from it.
                currentSettings = settingsToLoad;
                DisplaySettings();
                buttonActive = false;
            }
            catch { }
        }

        private void DisplaySettings()      //Load saved values into page.
        {
            defaultLifeCount.Text = currentSettings.defaultLifecount.ToString();
            defaultEnergyCount.Text = currentSettings.defaultEnergycount.ToString();
            defaultPoisonCount.Text = currentSettings.defaultPoisoncount.ToString();
            defaultPlanewCount.Text = currentSettings.defaultPlanewcount.ToString();
            // A null name is skipped, so the entry keeps whatever text the page markup gave it.
            if (currentSettings.player1Name != null)
            {
                player1Name.Text = currentSettings.player1Name.ToString();
            }
            if (currentSettings.player2Name != null)
            {
                player2Name.Text = currentSettings.player2Name.ToString();
            }
            if (currentSettings.player3Name != null)
            {
                player3Name.Text = currentSettings.player3Name.ToString();
            }
            if (currentSettings.player4Name != null)
            {
                player4Name.Text = currentSettings.player4Name.ToString();
            }
        }

        void SettingsButton_Released(System.Object sender, System.EventArgs e)      //Back button
        {
            if (!buttonActive)
            {
                buttonActive = true;
                // PopAsync is not awaited, so the flag is cleared as soon as the pop has started.
                Navigation.PopAsync();
                buttonActive = false;
            }
        }

        void SaveButton_Released(System.Object sender, System.EventArgs e)          //Save button.
        {
            if (!buttonActive)
            {
                buttonActive = true;
                // Only the four names and four default counts come from the page; player count,
                // show flags, mainMenuShowCount and hasRated carry over unchanged from
                // currentSettings.
                newSettings = new Settings(currentSettings.noOfPlayers, currentSettings.energyShow, currentSettings.poisonShow, currentSettings.planewShow, player1Name.Text, player2Name.Text, player3Name.Text, player4Name.Text, Convert.ToInt32(defaultLifeCount.Text), Convert.ToInt32(defaultEnergyCount.Text), Convert.ToInt32(defaultPoisonCount.Text), Convert.ToInt32(defaultPlanewCount.Text), currentSettings.mainMenuShowCount, currentSettings.hasRated); //Create a new settings instance containing the result of user selection.
                toSave = true;
                Navigation.PopAsync();
                buttonActive = false;
            }
        }

        void counter_Released(System.Object sender, System.EventArgs e)             //Add / remove to counters.
        {
            Label button = (Label)sender;
            int newValue;
            Label targetLabel;

            // The target label's name comes from the tapped label's StyleId: for example, a
            // StyleId of "defaultLifeMinus" becomes "defaultLifeCount".
            if (button.StyleId.Contains("Minus"))       //Remove from counter
            {
                targetLabel = (Label)FindByName(button.StyleId.Replace("Minus", "Count"));
                newValue = Convert.ToInt32(targetLabel.Text) - 1;
            }
            else                                        //Add to counter
            {
                targetLabel = (Label)FindByName(button.StyleId.Replace("Plus", "Count"));
                newValue = Convert.ToInt32(targetLabel.Text) + 1;
            }

            // This keeps the value between -99 and 999: at 999, a plus tap gives 1000, which fails
            // the check, so the label stays at 999.
            if (newValue > -100 && newValue < 1000)     //Stop from exceeding / going under magnitude.
            {
                targetLabel.Text = newValue.ToString();
            }
        }

        async void ResetButton_Released(System.Object sender, System.EventArgs e)  //Reset all stored settings.
        {
            if (!buttonActive)
            {
                buttonActive = true;
                // buttonActive stays true across this await, so the other buttons are ignored
                // while the dialog is open.
                bool resetSettings = await DisplayAlert("Reset Settings?", "Would you like to reset all settings?", "Yes", "No");

                if (resetSettings)
                {
                    // Every value except hasRated is replaced by a fixed default, such as 20 life
                    // and 2 players.
                    newSettings = new Settings(2, true, true, true, "Player 1", "Player 2", "Player 3", "Player 4", 20, 0, 0, 5, 0, currentSettings.hasRated);
                    toSave = true;
                    Navigation.PopAsync();
                }
                // This runs whether or not the reset was confirmed, so answering "No" re-enables
                // the buttons.
                buttonActive = false;
            }
        }
    }
}
