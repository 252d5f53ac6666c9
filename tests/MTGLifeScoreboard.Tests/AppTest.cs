using System;
using System.IO;
using System.Linq;
using MTGLifeScoreboard.Droid;
using SQLite;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MTGLifeScoreboard.Tests
{
    // Starts the app as the host does, each test with its own data folder, and reads the screen that the host prints
    public abstract class AppTest
    {
        protected Phone phone;
        protected readonly StringWriter output = new StringWriter();

        /// <summary>
        /// The environment variable and the console writer are process-wide, which is why the
        /// assembly turns off parallel tests.
        /// </summary>
        protected AppTest()
        {
            // On Unix, .NET resolves LocalApplicationData from XDG_DATA_HOME, so each test gets an
            // empty database folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("mtg").FullName);
            // The output is captured so tests can read the lines the host prints: ads, browser and
            // coin turns.
            Console.SetOut(output);
        }

        // Saves these settings before the app starts, as an earlier run would have
        protected static void Preset(Settings settings)
        {
            using SQLiteConnection db = new SQLiteConnection(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "mtgscoreboarddb.db3"));
            // The table is created first because the folder is new. The settings row has Id 0 and
            // overwrites itself.
            db.CreateTable<Settings>();
            db.InsertOrReplace(settings);
        }

        protected static Settings Defaults(int noOfPlayers = 2, int life = 20, int poison = 0, bool hasRated = false)
        {
            return new Settings(noOfPlayers, true, true, true, "Player 1", "Player 2", "Player 3", "Player 4", life, 0, poison, 5, 0, hasRated);
        }

        protected void Start()
        {
            phone = MainActivity.Start();
        }

        protected void Do(params string[] lines)
        {
            foreach (string line in lines)
            {
                // Input returns null on success and error text otherwise.
                Assert.Null(phone.Input(line));
            }
        }

        protected string Page => phone.Page.GetType().Name;

        // The screen's line for a named element, or null when it is not shown
        protected string Shown(string name)
        {
            // The name must match whole, so "card1" does not match "card1indexVal".
            return phone.Screen().Split('\n').FirstOrDefault(line => line == name || line.StartsWith(name + " "));
        }

        protected string Text(string name)
        {
            return phone.Page.FindByName<Label>(name).Text;
        }
    }
}
