/*
 * Keeps the player's leagues as a list merged from Playblazer PBLeague values and builds filtered
 * views of it. AddLeague creates or refreshes an RG_League matched by league id, applies the given
 * status and prepares its remaining time. Update ticks only started and upcoming leagues.
 * RunningLeagues and UpComingLeagues filter by status and by
 * RG_ServerLayer.IsUsingRunningLeagues_RG into lists that are reused on every read. The container
 * round-trips through JSON like the friend lists.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RG_Async
{
	// List of Leagues class
	public class RG_Leagues
	{
		// Constructor
		public RG_Leagues() 
		{
			type	= typeof(RG_Leagues).ToString();
			userName = string.Empty;
			count   = 0;

			leagueList	= new List<RG_League>();
		}

		// Properties
		public string type { get; set; }
		public string userName { get; set; }
		public int count { get; set; }

		public List<RG_League> leagueList { get; set; }

		// Main functions

		List<string> Ids;

		/// <summary>
		/// Returns the league's index, or -1 in three cases: start_time is DateTime.MinValue, a new
		/// league fails IsValidLeague (it is then cleared and dropped), or a known id is not in the
		/// list. legStatus is applied to new and refreshed leagues alike, so the default None
		/// overrides an earlier status.
		/// </summary>
		public int AddLeague(Playblazer.PBLeague leg, RG_AsyncMultiplayer.RG_LeagueStatus legStatus  = RG_AsyncMultiplayer.RG_LeagueStatus.None)
		{
			if(leg.start_time!= System.DateTime.MinValue)
			{
				if(Ids == null)
				{
					Ids = new List<string>();
				}

				if(leagueList==null)
				{
					leagueList = new List<RG_League>();
				}

				RG_League lg = null;
				int index = -1;

				if(!Ids.Contains(leg.league_id))
				{
					lg = RG_League.Create(leg);
					
					if(lg != null && leagueList!=null)
					{
						if(lg.IsValidLeague)
						{
							leagueList.Add(lg);
							
							count = leagueList.Count;
							Ids.Add(lg.id);

							lg.Status = legStatus;

							index = (count-1);
						}
						else
						{
							lg.Clear();
							lg = null;
							index = -1;
						}
					}
				}
				else
				{
					for(int i=0; i<leagueList.Count; i++)
					{
						lg = leagueList[i];
						
						if(lg.id == leg.league_id)
						{
							lg.CopyFrom(leg);
							lg.Status = legStatus;
							index = i;

							break;
						}
					}
				}

				if(lg!=null)
				{
					if(lg.Status == RG_AsyncMultiplayer.RG_LeagueStatus.UpComing)
					{
						// Only a timeRemaining of exactly -2 is recomputed, as start time minus
						// the current server time, and a positive result gets TimeOffset added.
						// For example, start 1000, now 940 and offset 5 give 65.
						if(lg.timeRemaining == -2)
						{
							lg.timeRemaining = lg.startTimeStamp - RG_AsyncMultiplayer.Instance.TimeInSeconds;

							if(lg.timeRemaining>0)
							{
								lg.timeRemaining+= lg.TimeOffset;
							}
						}
					}
					else if(lg.Status == RG_AsyncMultiplayer.RG_LeagueStatus.Started)
					{
						// A started league adds TimeOffset to a positive remainder before
						// calculateTimeRemaining runs.
						if(lg.timeRemaining>0)
						{
							lg.timeRemaining+= lg.TimeOffset;
						}

						lg.calculateTimeRemaining();
					}

					return index;
				}
			}

			return -1;
		}

		/// <summary>
		/// Linear search by id; returns null for an empty id, a null or empty list, or no match.
		/// </summary>
		public RG_League GetLeague(string leagueId)
		{
			if(!string.IsNullOrEmpty(leagueId) && leagueList!=null && leagueList.Count>0)
			{
				foreach(RG_League lg in leagueList)
				{
					if(lg.id == leagueId)
					{
						return lg;
					}
				}
			}
			
			return null;
		}

		// Releases all data
		public void Clear() 
		{ 
			if(leagueList!=null)
			{
				foreach(RG_League lg in leagueList)
				{
					// Each league is cleared as well, not just removed from the list.
					lg.Clear ();
				}

				leagueList.Clear();
				leagueList = null;
			}
			
			if(Ids!=null)
			{
				Ids.Clear();
				Ids = null;
			}

			if(tempRunningLeagues!=null)
			{
				tempRunningLeagues.Clear();
				tempRunningLeagues = null;
			}

			if(tempUpComingLeagues!= null)
			{
				tempUpComingLeagues.Clear();
				tempUpComingLeagues = null;
			}

			count = 0;
		}
		
		// The leagues and lists may still be held elsewhere, so they are let go here, not cleared.
		~RG_Leagues() 
		{
			leagueList = null;
			tempRunningLeagues = null;
			tempUpComingLeagues = null;
		}
		
		public void Update(double delta)
		{
			if(leagueList!=null && leagueList.Count>0)
			{
				foreach(RG_League lg in leagueList)
				{
					if(lg.Status == RG_AsyncMultiplayer.RG_LeagueStatus.Started ||
					   lg.Status == RG_AsyncMultiplayer.RG_LeagueStatus.UpComing)
					{
						lg.Update(delta);
					}
				}
			}
		}
		
		// Get the League which matches id of enclosed leaderboard config
		public static RG_League GetLeague(string lbId, List<RG_League> list)
		{
			// Returns the first league in list that holds a leaderboard config with id lbId, or
			// null.
			if(list!=null && list.Count>0)
			{
				foreach(RG_League lg in list)
				{
					if(lg.leaderboardConfigs!=null && lg.leaderboardConfigs.Count>0)
					{
						foreach(RG_LeaderboardConfig lbConfig in lg.leaderboardConfigs)
						{
							if(lbConfig.id == lbId)
							{
								return lg;
							}
						}
					}
				}
			}
			
			return null;
		}

		protected List<RG_League> tempRunningLeagues;
		protected List<RG_League> tempUpComingLeagues;

		// Read-only properties
		public List<RG_League> RunningLeagues
		{
			get
			{
				// for running league it is safe to list it irrespective of eligibility. Upcoming list sorting requires some filtering 
				if(tempRunningLeagues == null)
				{
					// The same list object is returned on every read and rebuilt each time, so a
					// result held by a caller changes on the next read. Json.NET also reads this
					// property when serializing.
					tempRunningLeagues = new List<RG_League>();
				}
				
				tempRunningLeagues.Clear();
				
				if(leagueList!=null && leagueList.Count>0)
				{
					foreach(RG_League lg in leagueList)
					{
						if(lg.Status == RG_AsyncMultiplayer.RG_LeagueStatus.Started)
						{
							// In running-league mode only eligible started leagues are listed;
							// otherwise every started league is.
							if(RG_ServerLayer.IsUsingRunningLeagues_RG)
							{
								if(lg.bIsEligible)
								{
									tempRunningLeagues.Add(lg);
								}
							}
							else
							{
								tempRunningLeagues.Add(lg);
							}
						}
					}
				}
				
				return tempRunningLeagues;
			}

		}

		// Season leagues without running leagues
		public List<RG_League> UpComingLeagues
		{
			get
			{
				if(tempUpComingLeagues == null)
				{
					// Reused and rebuilt on every read, like RunningLeagues.
					tempUpComingLeagues = new List<RG_League>();
				}

				tempUpComingLeagues.Clear();
				
				if(leagueList!=null && leagueList.Count>0)
				{
					foreach(RG_League lg in leagueList)
					{
						if(lg.Status == RG_AsyncMultiplayer.RG_LeagueStatus.UpComing)
						{
							// if using running Leagues, then upcoming leagues are only "endless" leagues
							// else season mode, we add all eligible and non-eligible upcoming leagues.

							if(RG_ServerLayer.IsUsingRunningLeagues_RG)
							{
								if(lg.IsEndless)
								{
									tempUpComingLeagues.Add(lg);
								}
							}
							else
							{
								tempUpComingLeagues.Add(lg);
							}
						}
					}
				}
				
				return tempUpComingLeagues;
			}
		}

		// Create: RG_Leagues from JSON
		public static RG_Leagues Create(string json)
		{
			// Deserializes only text that contains the full type name; other input returns null.
			if(!string.IsNullOrEmpty(json) && json.Contains(typeof(RG_Leagues).ToString()))
			{
				return (RG_Leagues) JsonConvert.DeserializeObject(json, typeof(RG_Leagues));
			}
			
			return null;
		}
		
		// Creates a standard Dictionary from the class
		public Dictionary<string, object> ToDictionary()
		{
			string json = ToJson();
			
			if(!string.IsNullOrEmpty(json))
			{
				return (Dictionary<string, object>)JsonConvert.DeserializeObject(json, typeof(Dictionary<string, object> ));
			}
			
			return null;
		}
		
		public string ToJson()
		{
			if(leagueList !=null)
			{
				count = leagueList.Count;
			}

			// The output includes RunningLeagues and UpComingLeagues, so serializing also rebuilds
			// those lists.
			return JsonConvert.SerializeObject(this);
		}
	}
}
