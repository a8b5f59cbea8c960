using System;
using System.Collections;
using UnityEngine;

namespace SecureData {
	/// <summary>
	/// Parsed event timer; every numeric field is -1 until a response supplies it.
	/// </summary>
	public class TimerData {

		/// <summary>
		/// Timer Unique id
		/// </summary>
		private long timerId = -1;

		/// <summary>
		/// Time remaining for this Event to expire
		/// </summary>
		private long timeRemaining = -1;

		/// <summary>
		/// Time Total time for given event, which is Set by back end team
		/// </summary>
		private long interval = -1;

		/// <summary>
		/// Event start time from back end, which is Set by back end team
		/// </summary>
		private long startDateTime = -1;

		/// <summary>
		/// End time for the event, ANY changes to start time or Interval, End date time shall change
		/// Which is again Set by back end team
		/// </summary>
		private long endDateTime = -1;

		/// <summary>
		/// Server current time stamp
		/// </summary>
		private long currentDateTime = -1;

		private string timezone;

		public TimerData() {
			this.timerId = -1;
			this.timeRemaining = -1;
			this.interval = -1;
			this.startDateTime = -1;
			this.endDateTime = -1;
			this.currentDateTime = -1;

			this.timezone = null;
		}

		/// <summary>
		/// A finalizer that resets fields has no visible effect, since the object is no longer
		/// reachable when it runs.
		/// </summary>
		~TimerData() {
			this.timerId = -1;
			this.timeRemaining = -1;
			this.interval = -1;
			this.startDateTime = -1;
			this.endDateTime = -1;
			this.currentDateTime = -1;

			this.timezone = null;
		}

		/// <summary>
		/// Convert Timer JSON data into Data
		/// </summary>
		/// <param name="jsonData">Json data.</param>
		public void ParseData(string jsonData) {

			if (!string.IsNullOrEmpty(jsonData)) {

				Hashtable response = MiniJSON.MiniJSON.jsonDecode (jsonData) as Hashtable;

				if (response != null && response.ContainsKey ("timerData")) {
					Hashtable timerDataObj = response ["timerData"] as Hashtable;

					if (timerDataObj != null) {
						if (timerDataObj.ContainsKey ("timeId")) {
							// The JSON key is "timeId", not "timerId".
							this.timerId = Convert.ToInt64(timerDataObj ["timeId"].ToString ());
						}
						if (timerDataObj.ContainsKey ("timeRemaining")) {
							// Each Convert throws on a non-numeric value, leaving earlier fields
							// of this parse already updated.
							this.timeRemaining = Convert.ToInt64(timerDataObj ["timeRemaining"].ToString ());
						}
						if (timerDataObj.ContainsKey ("interval")) {
							this.interval = Convert.ToInt64(timerDataObj ["interval"].ToString ());
						}
						if (timerDataObj.ContainsKey ("startDateTime")) {
							this.startDateTime = Convert.ToInt64(timerDataObj ["startDateTime"].ToString ());
						}
						if (timerDataObj.ContainsKey ("endDateTime")) {
							this.endDateTime = Convert.ToInt64(timerDataObj ["endDateTime"].ToString ());
						}
						if (timerDataObj.ContainsKey ("currentDateTime")) {
							this.currentDateTime = Convert.ToInt64(timerDataObj ["currentDateTime"].ToString ());
						}
						if (timerDataObj.ContainsKey ("timezone")) {
							// Timezone is stored and printed only; no conversion uses it.
							this.timezone = timerDataObj ["timezone"].ToString ();
						}
					}
				}
			}

		}


		/// <summary>
		/// Get Timer Unique Id
		/// </summary>
		/// <value>The timer identifier.</value>
		public long TimerId {
			get {
				return timerId;
			}
		}

		/// <summary>
		/// Get Remaining time in milliseconds
		/// </summary>
		/// <value>The time remaining.</value>
		public long TimeRemaining {
			get {
				return timeRemaining;
			}
		}

		/// <summary>
		/// Get Total Interval time in milliseconds, Only Back End team can send this time per event
		/// </summary>
		/// <value>The time interval.</value>
		public long TimeInterval {
			get {
				return interval;
			}
		}

		/// <summary>
		/// Get Event Start Time,
		/// </summary>
		/// <value>The start date time.</value>
		public long StartDateTime {
			get {
				return startDateTime;
			}
		}

		/// <summary>
		/// Get Event End Time
		/// </summary>
		/// <value>The end date time.</value>
		public long EndDateTime {
			get {
				return endDateTime;
			}
		}

		/// <summary>
		/// Get Back End Server current time
		/// </summary>
		/// <value>The current date time.</value>
		public long CurrentDateTime {
			get {
				return currentDateTime;
			}
			set {
				currentDateTime = value;
			}
		}

		/// <summary>
		/// Interprets currentDateTime as milliseconds since 1970 UTC; -1 yields one millisecond
		/// before the epoch.
		/// </summary>
		public System.DateTime dCurrentDateTime {
			get {
				return FromUnixTime(currentDateTime);
			}
		}

		/// <summary>
		/// Get Start Time as a formatted string
		/// </summary>
		/// <value>The start date time string.</value>
		public string StartDateTimeString {
			get {
				if (this.startDateTime != -1) {
					System.DateTime dTime = FromUnixTime (this.startDateTime);
					// Formats a UTC DateTime in the device's culture without converting to local
					// time.
					return string.Format ("{0} {1}", dTime.ToShortDateString (), dTime.ToLongTimeString ());
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// Get Timer End Time as a formatted string
		/// </summary>
		/// <value>The end date time string.</value>
		public string EndDateTimeString {
			get {
				if (this.endDateTime != -1) {
					System.DateTime dTime = FromUnixTime (this.endDateTime);
					return string.Format ("{0} {1}", dTime.ToShortDateString (), dTime.ToLongTimeString ());
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// Get Current Time stamp from the back end server as Formatted string
		/// </summary>
		/// <value>The current date time string.</value>
		public string CurrentDateTimeString {
			get {
				if (this.currentDateTime != -1) {
					System.DateTime dTime = FromUnixTime (this.currentDateTime);
					return string.Format ("{0} {1}", dTime.ToShortDateString (), dTime.ToLongTimeString ());
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// Converts to string.
		/// </summary>
		/// <returns>The string.</returns>
		public string ToString() {

			string data = null;

			data = string.Format ("timerId {0} timeRemaining {1} interval {2} startDateTime {3} endDateTime {4} currentDateTime {5} timezone {6}", 
				                  timerId,
				                  timeRemaining,
				                  interval,
				                  StartDateTimeString,
				                  EndDateTimeString,
				                  CurrentDateTimeString,
				                  timezone
			                     );

			if (data != null) {
				return data;
			}

			return string.Empty;
		}

		/// <summary>
		/// Convert Unix time to System.DateTime
		/// </summary>
		/// <returns>The unix time.</returns>
		/// <param name="unixTime">Unix time.</param>
		public static System.DateTime FromUnixTime(long unixTime) {
			
			// The values are treated as milliseconds; 1000 gives 1970-01-01 00:00:01 UTC.
			System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

			epoch = epoch.AddMilliseconds (unixTime);

			return epoch;
		}

		/// <summary>
		/// Despite the name, this parses a date string using the current culture and throws on
		/// invalid input.
		/// </summary>
		public static System.DateTime ToUnixTime(string time) {
			return DateTime.Parse (time);
		}
	}
}
