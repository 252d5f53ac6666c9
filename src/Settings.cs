/*
 * SQLite row that holds the app's settings: the player count, which counters are shown, four
 * player names, the counters' starting values and the rate-prompt bookkeeping. SQLite builds rows
 * through the empty constructor and the public properties. The other constructor lets code build a
 * full set in one call.
 */
using SQLite;

namespace MTGLifeScoreboard
{
	public class Settings
	{
		// One row only: every save replaces it
		[PrimaryKey, Column("_id")]
		public int Id { get; set; }
		public int noOfPlayers { get; set; }
		public bool energyShow { get; set; }
		public bool poisonShow { get; set; }
		public bool planewShow { get; set; }
		public string player1Name { get; set; }
		public string player2Name { get; set; }
		public string player3Name { get; set; }
		public string player4Name { get; set; }
		public int defaultLifecount { get; set; }
		public int defaultEnergycount { get; set; }
		public int defaultPoisoncount { get; set; }
		public int defaultPlanewcount { get; set; }
		public int mainMenuShowCount { get; set; }
		public int noOfPageViewsUntilRate { get; set; }
		public bool hasRated { get; set; }

		//Default constructor, needed for SQLite
		public Settings()
		{
		}

		/// <summary>
		/// Id and noOfPageViewsUntilRate are not among the parameters, so a Settings built here has
		/// 0 in both; saving it with InsertOrReplace, as the tests do, writes the row with key 0.
		/// </summary>
		public Settings(int noOfPlayers, bool energyShow, bool poisonShow, bool planewShow, string player1Name, string player2Name, string player3Name, string player4Name,
		                int defaultLifecount, int defaultEnergycount, int defaultPoisoncount, int defaultPlanewcount, int mainMenuShowCount, bool hasRated)
		{
			this.noOfPlayers = noOfPlayers;
			this.energyShow = energyShow;
			this.poisonShow = poisonShow;
			this.planewShow = planewShow;
			this.player1Name = player1Name;
			this.player2Name = player2Name;
			this.player3Name = player3Name;
			this.player4Name = player4Name;
			this.defaultLifecount = defaultLifecount;
			this.defaultEnergycount = defaultEnergycount;
			this.defaultPoisoncount = defaultPoisoncount;
			this.defaultPlanewcount = defaultPlanewcount;
			this.mainMenuShowCount = mainMenuShowCount;
			this.hasRated = hasRated;
		}
	}
}
