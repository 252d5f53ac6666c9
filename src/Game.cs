/*
 * Holds one game's state as a single SQLite row with fixed slots for four players, each with a
 * name, life, energy, poison and three planew counts, plus three planew show flags. The table has
 * no child rows, so a game with fewer players still carries all four slots. The two lookup methods
 * let callers read or write a count by passing its property name as a string, which keeps callers
 * free of per-player branching.
 */
using SQLite;
using System;

namespace MTGLifeScoreboard
{
	public class Game
	{
		/// <summary>
		/// The key is stored in a column named "_id" and is given by SQLite on insert, so a new
		/// object keeps 0 until then.
		/// </summary>
		[PrimaryKey, AutoIncrement,Column("_id")]  
		public int Id { get; set; }
		[MaxLength(8)]  
		public DateTime StartTime { get; set; }
		/// <summary>
		/// Only records the count; nothing in this class limits which player slots get read or
		/// written.
		/// </summary>
		public int noOfPlayers { get; set; }
		public bool completed { get; set; }
		public bool energyShow { get; set; }
		public bool poisonShow { get; set; }
		public bool planewShow { get; set; }
		/// <summary>
		/// Each player slot pN repeats this same set of fields, with the same name pattern in all
		/// four slots.
		/// </summary>
		public string p1name { get; set; }
		public int p1lifecount { get; set; }
		public int p1energycount { get; set; }
		public int p1poisoncount { get; set; }
		public int p1planewrcount { get; set; }
		public int p1planewgcount { get; set; }
		public int p1planewbcount { get; set; }
		public bool p1planewShowRed { get; set; }
		public bool p1planewShowGreen { get; set; }
		public bool p1planewShowBlue { get; set; }
		public string p2name { get; set; }
		public int p2lifecount { get; set; }
		public int p2energycount { get; set; }
		public int p2poisoncount { get; set; }
		public int p2planewrcount { get; set; }
		public int p2planewgcount { get; set; }
		public int p2planewbcount { get; set; }
		public bool p2planewShowRed { get; set; }
		public bool p2planewShowGreen { get; set; }
		public bool p2planewShowBlue { get; set; }
		public string p3name { get; set; }
		public int p3lifecount { get; set; }
		public int p3energycount { get; set; }
		public int p3poisoncount { get; set; }
		public int p3planewrcount { get; set; }
		public int p3planewgcount { get; set; }
		public int p3planewbcount { get; set; }
		public bool p3planewShowRed { get; set; }
		public bool p3planewShowGreen { get; set; }
		public bool p3planewShowBlue { get; set; }
		public string p4name { get; set; }
		public int p4lifecount { get; set; }
		public int p4energycount { get; set; }
		public int p4poisoncount { get; set; }
		public int p4planewrcount { get; set; }
		public int p4planewgcount { get; set; }
		public int p4planewbcount { get; set; }
		public bool p4planewShowRed { get; set; }
		public bool p4planewShowGreen { get; set; }
		public bool p4planewShowBlue { get; set; }

		//Default constructor, needed for SQLite
		public Game()
		{
		}

		/// <summary>
		/// Fills every one of the four slots whatever noOfPlayers is, and every player gets the
		/// same start values. The single planew default goes to all three colour counts, and the
		/// show flags start false. For example, (2, true, false, false, 20, 0, 0, 0, "A", "B", "C",
		/// "D") gives all four slots life 20 and zero for every other count. StartTime takes the
		/// local clock, and completed starts false.
		/// </summary>
		public Game(int noOfPlayers,bool energyShow,bool poisonShow, bool planewShow,int defaultLifecount, int defaultEnergycount, int defaultPoisoncount, 
		            int defaultPlanewcount, string player1Name, string player2Name, string player3Name, string player4Name)
		{
			this.StartTime = System.DateTime.Now;
			this.noOfPlayers = noOfPlayers;
			this.completed = false;
			this.energyShow = energyShow;
			this.poisonShow = poisonShow;
			this.planewShow = planewShow;
			this.p1name = player1Name;
			this.p1lifecount = defaultLifecount;
			this.p1energycount = defaultEnergycount;
			this.p1poisoncount = defaultPoisoncount;
			this.p1planewrcount = defaultPlanewcount;
			this.p1planewgcount = defaultPlanewcount;
			this.p1planewbcount = defaultPlanewcount;
			this.p1planewShowRed = false;
			this.p1planewShowGreen = false;
			this.p1planewShowBlue = false;
			this.p2name = player2Name;
			this.p2lifecount = defaultLifecount;
			this.p2energycount = defaultEnergycount;
			this.p2poisoncount = defaultPoisoncount;
			this.p2planewrcount = defaultPlanewcount;
			this.p2planewgcount = defaultPlanewcount;
			this.p2planewbcount = defaultPlanewcount;
			this.p2planewShowRed = false;
			this.p2planewShowGreen = false;
			this.p2planewShowBlue = false;
			this.p3name = player3Name;
			this.p3lifecount = defaultLifecount;
			this.p3energycount = defaultEnergycount;
			this.p3poisoncount = defaultPoisoncount;
			this.p3planewrcount = defaultPlanewcount;
			this.p3planewgcount = defaultPlanewcount;
			this.p3planewbcount = defaultPlanewcount;
			this.p3planewShowRed = false;
			this.p3planewShowGreen = false;
			this.p3planewShowBlue = false;
			this.p4name = player4Name;
			this.p4lifecount = defaultLifecount;
			this.p4energycount = defaultEnergycount;
			this.p4poisoncount = defaultPoisoncount;
			this.p4planewrcount = defaultPlanewcount;
			this.p4planewgcount = defaultPlanewcount;
			this.p4planewbcount = defaultPlanewcount;
			this.p4planewShowRed = false;
			this.p4planewShowGreen = false;
			this.p4planewShowBlue = false;

		}

		/// <summary>
		/// Matches idName exactly, case included, against the property names of the 24 int counts
		/// and returns that count. A name that matches none of them, such as "p5lifecount",
		/// "P1lifecount", a name field or a show flag, returns 0. A caller therefore can't tell an
		/// unknown name from a count that really is 0.
		/// </summary>
		public int getValByIdName(string idName){
			if(idName == "p1lifecount"){
				return p1lifecount;
			}
			if(idName == "p1energycount"){
				return p1energycount;
			}
			if(idName == "p1poisoncount"){
				return p1poisoncount;
			}
			if(idName == "p1planewrcount"){
				return p1planewrcount;
			}
			if(idName == "p1planewgcount"){
				return p1planewgcount;
			}
			if(idName == "p1planewbcount"){
				return p1planewbcount;
			}
			if(idName == "p2lifecount"){
				return p2lifecount;
			}
			if(idName == "p2energycount"){
				return p2energycount;
			}
			if(idName == "p2poisoncount"){
				return p2poisoncount;
			}
			if(idName == "p2planewrcount"){
				return p2planewrcount;
			}
			if(idName == "p2planewgcount"){
				return p2planewgcount;
			}
			if(idName == "p2planewbcount"){
				return p2planewbcount;
			}
			if(idName == "p3lifecount"){
				return p3lifecount;
			}
			if(idName == "p3energycount"){
				return p3energycount;
			}
			if(idName == "p3poisoncount"){
				return p3poisoncount;
			}
			if(idName == "p3planewrcount"){
				return p3planewrcount;
			}
			if(idName == "p3planewgcount"){
				return p3planewgcount;
			}
			if(idName == "p3planewbcount"){
				return p3planewbcount;
			}
			if(idName == "p4lifecount"){
				return p4lifecount;
			}
			if(idName == "p4energycount"){
				return p4energycount;
			}
			if(idName == "p4poisoncount"){
				return p4poisoncount;
			}
			if(idName == "p4planewrcount"){
				return p4planewrcount;
			}
			if(idName == "p4planewgcount"){
				return p4planewgcount;
			}
			if(idName == "p4planewbcount"){
				return p4planewbcount;
			}
			return 0;
		}

		/// <summary>
		/// Uses the same exact, case-sensitive names as getValByIdName and writes count to the
		/// first match, then returns. An unknown name changes nothing and raises no error, so a
		/// misspelt id fails silently. Nothing here checks the range of count, so negative values
		/// are stored as given. The change lives only in memory until the object is saved through
		/// the database.
		/// </summary>
		public void setValByIdName(string idName, int count){
			if(idName == "p1lifecount"){
				this.p1lifecount = count;
				return;
			}
			if(idName == "p1energycount"){
				this.p1energycount = count;
				return;
			}
			if(idName == "p1poisoncount"){
				this.p1poisoncount = count;
				return;
			}
			if(idName == "p1planewrcount"){
				this.p1planewrcount = count;
				return;
			}
			if(idName == "p1planewgcount"){
				this.p1planewgcount = count;
				return;
			}
			if(idName == "p1planewbcount"){
				this.p1planewbcount = count;
				return;
			}
			if(idName == "p2lifecount"){
				this.p2lifecount = count;
				return;
			}
			if(idName == "p2energycount"){
				this.p2energycount = count;
				return;
			}
			if(idName == "p2poisoncount"){
				this.p2poisoncount = count;
				return;
			}
			if(idName == "p2planewrcount"){
				this.p2planewrcount = count;
				return;
			}
			if(idName == "p2planewgcount"){
				this.p2planewgcount = count;
				return;
			}
			if(idName == "p2planewbcount"){
				this.p2planewbcount = count;
				return;
			}
			if(idName == "p3lifecount"){
				this.p3lifecount = count;
				return;
			}
			if(idName == "p3energycount"){
				this.p3energycount = count;
				return;
			}
			if(idName == "p3poisoncount"){
				this.p3poisoncount = count;
				return;
			}
			if(idName == "p3planewrcount"){
				this.p3planewrcount = count;
				return;
			}
			if(idName == "p3planewgcount"){
				this.p3planewgcount = count;
				return;
			}
			if(idName == "p3planewbcount"){
				this.p3planewbcount = count;
				return;
			}
			if(idName == "p4lifecount"){
				this.p4lifecount = count;
				return;
			}
			if(idName == "p4energycount"){
				this.p4energycount = count;
				return;
			}
			if(idName == "p4poisoncount"){
				this.p4poisoncount = count;
				return;
			}
			if(idName == "p4planewrcount"){
				this.p4planewrcount = count;
				return;
			}
			if(idName == "p4planewgcount"){
				this.p4planewgcount = count;
				return;
			}
			if(idName == "p4planewbcount"){
				this.p4planewbcount = count;
				return;
			}
		}
	}
}
