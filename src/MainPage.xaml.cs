using System;
using System.Collections.Generic;
using Xamarin.Forms;

using MTGLifeScoreboard.Ads;

using static Xamarin.Essentials.Permissions;

using System.Timers;

using MTGLifeScoreboard;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace MTGLifeScoreboard
{
	public partial class MainPage : ContentPage
	{
		// Database connection
		AppDB appDBConnection;
		// Settings
		Settings settings;
		// Current Game
		Game currentGame;
		// All Games
		List<Game> games;
		// Current Scoreboard
		ScoreBoard currentScoreboard;

		// Conditions for overlaying pages
		//	Settings
		SettingsPage settingsP;
		//	Game History
		HistoryPage historyP;
		//	Advertisements
		AdInterstitial interAd;

		//	Rate Links
		string googlePlayLink = "https://play.google.com/store/apps/details?id=com.quavetra.mtglifescoreboard";
		string microsoftStoreLink = "http://quavetra.com.au/";
		string appleStoreLink = "http://quavetra.com.au/";
		string failwebsite = "http://quavetra.com.au/";
		// Busy check
		bool buttonActive;

		/// <summary>
		/// The database must exist before getSettings reads it. getSettings is async, so the
		/// constructor carries on before the settings are loaded.
		/// </summary>
		public MainPage()
		{
			InitializeComponent();

			// Database connect
			appDBConnection = new AppDB();

			// Check if there is settings or create settings
			getSettings();

			// Turn both default buttons off
			buttonActive = false;

			// Ads
			// Grabs the interstitial Ad Unit ID
			interAd = DependencyService.Get<AdInterstitial>();
			// Adds the Interstitial Ad Unit Id
			if (interAd.GetAdUnitId() == null || interAd.GetAdUnitId() == "")
			{
				// Stored only when no id is saved yet, so a saved id is kept.
				interAd.SaveAdUnitId("ca-app-pub-0000000000000000/0000000000");
			}

		}

		/// <summary>
		/// Runs on first show and every time a pushed page pops back to the menu. Results the child
		/// pages left in their public fields are applied here, then the page references are dropped
		/// so each result is handled once.
		/// </summary>
		void ContentPage_Appearing(object sender, EventArgs e)
		{
			// This is in here because of page init OnAppearing doesn't need overloading

			// Turn both default buttons off
			buttonActive = false;

			// Load settings window if it is complete
			if (settingsP != null)
			{
				// Update the settings if it has been saved
				if (settingsP.toSave)
				{
					// The settings page's object replaces ours and is saved before it is drawn.
					settings = settingsP.newSettings;

					// Sets the settings to the new settings
					updateSettings();
					// Draws the new settings
					drawSettings();
				}

				// Reset the settings page
				settingsP = null;
			}

			// Load history windows if it is complete
			if (historyP != null)
			{
				// Set by the history page's clear button.
				if (historyP.toClear)
				{
					// Clear the games in the database
					clearGames();

					// Resetting of the games
					currentGame = null;
					// Dropping the cached scoreboard stops resume from pushing a page for a
					// cleared game.
					currentScoreboard = null;

				}

				// Reset the history page
				historyP = null;

			}

			// Settings can still be null on the first showing, because the async load may not have
			// finished.
			if (settings != null)
			{
				// Checks if theres a number the app is using default value
				if (settings.noOfPageViewsUntilRate == 0)
				{
					// Sets the default value
					settings.noOfPageViewsUntilRate = 7;
				}
				// The prompt shows when the count, before this showing is added, is a nonzero
				// multiple of the interval: with 7, at counts 7, 14 and 21. A zero interval is
				// replaced by 7 just above, because modulo by zero throws DivideByZeroException.
				if (settings.mainMenuShowCount % settings.noOfPageViewsUntilRate == 0 && settings.mainMenuShowCount != 0 && !settings.hasRated)
				{
					rateMeGrid.IsVisible = true;
				}

				// Counts this showing of the menu
				settings.mainMenuShowCount = settings.mainMenuShowCount + 1;
                // Sets and saves the newly set settings
				updateSettings();

			}

			// Checks for games
			getGames();

		}

		// Settings
		async void getSettings()
		{
			// An empty table makes [0] throw ArgumentOutOfRangeException, so a first run lands in
			// the catch and gets default settings.
			try
			{
				// Search for existing settings
				settings = (await appDBConnection.getSettings())[0];

				// Checks for null settings and resets the settings
                if (settings != null)
                {
					// Draws the settings for the app
					drawSettings();
                }
                else
                {
					// Resets the settings for the game
					resetSettings();

					// Draws the settings for the app
					drawSettings();
				}
				
			}
			catch
			{

				// Resets the settings
				resetSettings();

				// Draws the settings for the app
				drawSettings();
			}
		}

		// Resets Settings to default window
		void resetSettings()
		{
			// Create the default settings
			settings = new Settings(
					  2,
					  true,
					  true,
					  true,
					  "Player 1",
					  "Player 2",
					  "Player 3",
					  "Player 4",
					  20,
					  0,
					  0,
					  5,
					  0,
					  false
				);
			// Updates the settings
			updateSettings();
		}

		/// <summary>
		/// Exceptions from the call are swallowed; the in-memory settings stay as they are either
		/// way.
		/// </summary>
		void updateSettings()
		{
			//update
			try
			{
				appDBConnection.updateSettings(settings);
			}
			catch
			{
				// Do nothing
			}

		}

		// Draws out the settings of the app
		void drawSettings()
		{
			// No of players

			if (settings.noOfPlayers == 1)
			{
				// A player count outside 1 to 4 matches no branch and leaves the buttons as they
				// were.
				toggleOnlyP1();
			}
			else if (settings.noOfPlayers == 2)
			{
				toggleOnlyP2();
			}
			else if (settings.noOfPlayers == 3)
			{
				toggleOnlyP3();
			}
			else if (settings.noOfPlayers == 4)
			{
				toggleOnlyP4();
			}

			// Show Energy
			drawEnergy();
			// Show Poison
			drawPoison();
			// Show planeW
			drawPlaneW();
		}

		// Toggle Settings Button
		void toggleButton(bool active, Button buttonToChange, bool imageBehind)
		{
			// Active means the off, not toggled will draw a certain way, diableing will reverse this
			// Colours for text boxes
			if (active)
			{
				// Updated the style of the button for if the image is behind or not
				if (imageBehind)
				{
					// Partly see-through so the image behind the button stays visible.
					buttonToChange.BackgroundColor = new Color(0, 0, 0, 0.7);
				}
				else
				{
					buttonToChange.BackgroundColor = new Color(0, 0, 0, 1);
				}
				
				// Color components are clamped to 0 to 1, so 255 gives full white.
				buttonToChange.TextColor = new Color(255, 255, 255, 1);
			}
			else
			{
				// The off state is the same whether or not an image is behind.
				buttonToChange.BackgroundColor = new Color(0, 0, 0, 0.2);
				buttonToChange.TextColor = new Color(255, 255, 255, 0.7);
			}

		}

		// For toggling image buttons ONLY
		void toggleButton(bool active, Image buttonToChange)
		{
			// Active means the off, not toggled will draw a certain way, diableing will reverse this
			// Colours for text boxes
			if (active)
			{
				buttonToChange.BackgroundColor = new Color(0, 0, 0, 1);
			}
			else
			{
				buttonToChange.BackgroundColor = new Color(0, 0, 0, 0);
			}

		}

		void toggleOnlyP1()
		{
			toggleButton(true, p1Button, false);
			toggleButton(false, p2Button, false);
			toggleButton(false, p3Button, false);
			toggleButton(false, p4Button, false);
		}
		void toggleOnlyP2()
		{
			toggleButton(false, p1Button, false);
			toggleButton(true, p2Button, false);
			toggleButton(false, p3Button, false);
			toggleButton(false, p4Button, false);
		}
		void toggleOnlyP3()
		{
			toggleButton(false, p1Button, false);
			toggleButton(false, p2Button, false);
			toggleButton(true, p3Button, false);
			toggleButton(false, p4Button, false);
		}
		void toggleOnlyP4()
		{
			toggleButton(false, p1Button, false);
			toggleButton(false, p2Button, false);
			toggleButton(false, p3Button, false);
			toggleButton(true, p4Button, false);
		}

		// Draw the Energy buttons
		void drawEnergy()
		{
			if (settings.energyShow)
			{
				toggleButton(true, energyButton, true);
				toggleButton(true, energyButtonImg);
			}
			else
			{
				toggleButton(false, energyButton, true);
				toggleButton(false, energyButtonImg);
			}
		}
		// Draw the Poison buttons
		void drawPoison()
		{
			if (settings.poisonShow)
			{
				toggleButton(true, poisonButton, true);
				toggleButton(true, poisonButtonImg);
			}
			else
			{
				toggleButton(false, poisonButton, true);
				toggleButton(false, poisonButtonImg);
			}
		}
		// Draw the PlaneW buttons
		void drawPlaneW()
		{
			if (settings.planewShow)
			{
				toggleButton(true, planewButton, true);
				toggleButton(true, planewButtonImg);
			}
			else
			{
				toggleButton(false, planewButton, true);
				toggleButton(false, planewButtonImg);
			}
		}

		// Games methods

		// Complete when screen is opened

		// Get the games
		async void getGames()
		{
			try
			{
				// Get all games
				games = await appDBConnection.getGames();

				// IF games, check for recent and check for completed
				if (games != null && games.Count > 0)
				{
					// The last row returned is taken as the most recent game; only an unfinished
					// one can be resumed.
					Game recentGame = games[games.Count - 1];
					if (!recentGame.completed)
					{
						currentGame = recentGame;
						resumeGameButton.IsVisible = true;
					}
					else
					{
						// Ignore the completed game but reset current game and hide resume button
						currentGame = null;

						resumeGameButton.IsVisible = false;
					}
				}
				else
				{
					// No games, hide resume game if showing
					currentGame = null;
					resumeGameButton.IsVisible = false;
				}
			}
			catch
			{
				// No games, hide resume game if showing
				resumeGameButton.IsVisible = false;
			}
			
		}

        // Method to generate Game
        private Game generateNewGame()
        {
            // Method to update
            return new Game(
                settings.noOfPlayers,
                settings.energyShow,
                settings.poisonShow,
                settings.planewShow,
                settings.defaultLifecount,
                settings.defaultEnergycount,
                settings.defaultPoisoncount,
                settings.defaultPlanewcount,
                settings.player1Name,
                settings.player2Name,
                settings.player3Name,
                settings.player4Name
                );
        }

		// Clear the games
		void clearGames()
		{
			//update
			try
			{
				// The next getGames recreates the table empty.
				appDBConnection.clearGames();
			}
			catch
			{
				// Do nothing
			}

		}

		// Show Ad
		void showAd()
		{
			try
			{
				// Show Interstitial Ad when starting or resuming game
				interAd.ShowAd();
			}
			catch
			{
				// Running catch to prevent interafce bugging out
			}
		}

		// Open Web Browser Method
		public async Task<bool> OpenBrowser(Uri uri)
		{
			return await Browser.OpenAsync(uri);
		}

		// Methods
		// Resume Game button
		async void resumeGameButton_Pressed(object sender, EventArgs e)
		{
			// buttonActive stays set after the push; ContentPage_Appearing clears it when the menu
			// shows again. The other navigation buttons follow the same rule.
			if (!buttonActive)
			{

				// Set button to be active
				buttonActive = true;

				// If we have a scorboard pass that over else make it
				if (currentScoreboard != null)
				{
					// Send page via Navigation
					await Navigation.PushAsync(currentScoreboard);
				}
				else if (currentGame != null)
				{
					// Add new score board using the current game
					currentScoreboard = new ScoreBoard(currentGame, appDBConnection);

					// Show Ad
					showAd();

					// Send page via Navigation
					await Navigation.PushAsync(currentScoreboard);
				}
				else
				{
					resumeGameButton.IsVisible = false;
				}

			}

		}

		/// <summary>
		/// The previous unfinished game is closed first so getGames never offers it for resume. The
		/// insert is awaited so the row exists before the scoreboard writes to it.
		/// </summary>
		async void startGameButton_Pressed(object sender, EventArgs e)
		{
			if (!buttonActive)
			{

				// Set button to be active
				buttonActive = true;

				// Set the current game completeness to true before starting a new game
				if (currentGame != null)
				{
					currentGame.completed = true;
					// Update the current game to be complete
					appDBConnection.updateGame(currentGame);
				}

				// Generate new game
				Game newGame = generateNewGame();
				// Insert game in to the database
				await appDBConnection.insertGame(newGame);
				// Add new score board using the current game
				currentScoreboard = new ScoreBoard(newGame, appDBConnection);

				// Show Ad
				showAd();

				//Show the resume game while the user is using scoreboard
				resumeGameButton.IsVisible = true;

				// Send page via Navigation
				await Navigation.PushAsync(currentScoreboard);

			}
		}

		// Settings button
		async void settingsButton_Released(object sender, EventArgs e)
		{
			if (!buttonActive)
			{
				// Set button to be active
				buttonActive = true;
				
				// Send settings and setting page and grab settings
				settingsP = new SettingsPage(settings);
				// Results come back through the page's toSave and newSettings when the menu
				// appears again.
				await Navigation.PushAsync(settingsP);
			}

		}

		// Game History button
		async void historyButton_Released(object sender, EventArgs e)
		{
			if (!buttonActive)
			{
				// Set button to be active
				buttonActive = true;

				// Send games and history page
				historyP = new HistoryPage(games);
				// games may be null if loading failed or has not finished; HistoryPage treats null
				// as empty.
				await Navigation.PushAsync(historyP);
			}
		}
		// Rate and About game History button
		void rateButton_Released(object sender, EventArgs e)
		{
			// Close rate Me
			rateMeGrid.IsVisible = false;

			Uri link;
			// Platforms not listed fall back to the last link.
			if (DeviceInfo.Platform == DevicePlatform.Android)
			{
				link = new Uri(googlePlayLink);
			}
			else if (DeviceInfo.Platform == DevicePlatform.UWP)
			{
				link = new Uri(microsoftStoreLink);
			}
			else if (DeviceInfo.Platform == DevicePlatform.iOS)
			{
				link = new Uri(appleStoreLink);
			}
			else
			{
				link = new Uri(failwebsite);
			}

			// Set and update the rate me settings
			settings.hasRated = true;
			// Saved before the browser opens, so the prompt stops even if opening fails.
			updateSettings();

			// Open the browser
			try
			{
				OpenBrowser(link);
			}
			catch
			{
				// Do Nothing if it errors
			}
		}
		/// <summary>
		/// Doubling pushes the next prompt further out, e.g. 7 becomes 14. It is not saved here;
		/// the next updateSettings, such as the one when the menu appears, stores it.
		/// </summary>
		void notNowButton_Released(object sender, EventArgs e)
		{
			// Close rate Me
			rateMeGrid.IsVisible = false;
			// Doubles the menu views until asking again
			settings.noOfPageViewsUntilRate = settings.noOfPageViewsUntilRate + settings.noOfPageViewsUntilRate;
		}
		// Settings having PXbutton
		void p1Button_Pressed(object sender, EventArgs e)
		{
			// Each settings button saves at once; new games are built from these settings.
			settings.noOfPlayers = 1;
			toggleOnlyP1();
			// Update these settings
			updateSettings();
		}
		void p2Button_Pressed(object sender, EventArgs e)
		{
			settings.noOfPlayers = 2;
			toggleOnlyP2();
			// Update these settings
			updateSettings();
		}
		void p3Button_Pressed(object sender, EventArgs e)
		{
			settings.noOfPlayers = 3;
			toggleOnlyP3();
			// Update these settings
			updateSettings();
		}
		void p4Button_Pressed(object sender, EventArgs e)
		{
			settings.noOfPlayers = 4;
			toggleOnlyP4();
			// Update these settings
			updateSettings();
		}

		// optional settings
		// Toggle Energy
		void energyButton_Pressed(object sender, EventArgs e)
		{
			settings.energyShow = !settings.energyShow;
			drawEnergy();
			// Update these settings
			updateSettings();
		}

		// Toggle Poison
		void poisonButton_Pressed(object sender, EventArgs e)
		{
			settings.poisonShow = !settings.poisonShow;
			drawPoison();
			// Update these settings
			updateSettings();
		}

		// Toggle PlaneW
		void planewButton_Pressed(object sender, EventArgs e)
		{
			settings.planewShow = !settings.planewShow;
			drawPlaneW();
			// Update these settings
			updateSettings();
		}

	}
}
