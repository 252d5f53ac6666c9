/*
 * Keeps one SQLite async connection to a database file in the app's local data folder and creates
 * the Settings and Game tables when the object is built. Reads and writes all go through that one
 * connection. Most Game methods first re-create the Game table and block until that finishes, so
 * they still work after clearGames has dropped it.
 */
using System;
using SQLite;
using Xamarin.Forms;
using System.IO;
using Xamarin.Essentials;

namespace MTGLifeScoreboard
{
	public class AppDB
	{
		SQLiteAsyncConnection db;
		string dbName = "mtgscoreboarddb.db3";

		public AppDB()
		{
			this.db = this.setupOrGetDB();
		}

		public SQLiteAsyncConnection setupOrGetDB(){
			// The connection is only opened once; later calls return the stored one unchanged.
			if (this.db == null)
			{
				string dbPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), this.dbName);
				this.db = new SQLiteAsyncConnection(dbPath);

				//doesn't matter if table already exists - no error thrown by the createtable
				this.db.CreateTableAsync<Settings>().Wait();
				this.db.CreateTableAsync<Game>().Wait();
			}

			return this.db;
		}

		public System.Threading.Tasks.Task<System.Collections.Generic.List<Settings>> getSettings()
		{
			this.db.CreateTableAsync<Settings>().Wait();
			return this.db.Table<Settings>().ToListAsync();
		}

		public void updateSettings(Settings newSettings)
		{
			// The returned task is not kept, so this returns before the write finishes.
			this.db.InsertOrReplaceAsync(newSettings);
		}

		public System.Threading.Tasks.Task<System.Collections.Generic.List<Game>> getGames()
		{
			this.db.CreateTableAsync<Game>().Wait();
			return this.db.Table<Game>().ToListAsync();
		}

		public void updateGame(Game game)
		{
			this.db.CreateTableAsync<Game>().Wait();
			this.db.InsertOrReplaceAsync(game);
		}

		public System.Threading.Tasks.Task<int> insertGame(Game game)
		{
			this.db.CreateTableAsync<Game>().Wait();
			return this.db.InsertAsync(game);
		}

		public void clearGames()
		{
			// Removes every saved game; the next Game call re-creates an empty table.
			this.db.DropTableAsync<Game>().Wait();
		}
	}
}
