// Stand-in for the game's own web services (the time page, the timer service, the league service and the
// connectivity check): a plain HTTP server on a loopback port that answers from this machine's clock and the
// leagues kept in its data file, which it reads anew for every request.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace WebServices
{
	public sealed class WebServer : IDisposable
	{
		readonly HttpListener m_listener = new HttpListener();
		readonly string m_dataFile;

		public WebServer(int port, string dataFile)
		{
			m_dataFile = dataFile;
			if (!File.Exists(m_dataFile))
				File.WriteAllText(m_dataFile, NewData(DateTimeOffset.UtcNow).ToJsonString(new System.Text.Json.JsonSerializerOptions { WriteIndented = true }));
			m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			m_listener.Prefixes.Add("http://localhost:" + port + "/");
			m_listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		// A first start's data: a week's league running from today, and the next week's upcoming. "Clock", when
		// set (e.g. "2026-12-13T12:00:00Z"), is the time the services answer instead of this machine's clock.
		static JsonObject NewData(DateTimeOffset now)
		{
			long today = new DateTimeOffset(now.UtcDateTime.Date, TimeSpan.Zero).ToUnixTimeSeconds();
			const long week = 7 * 86400;
			return new JsonObject
			{
				["Clock"] = null,
				["Leagues"] = new JsonArray(League("bronze", today, today + week), League("silver", today + week, today + 2 * week))
			};
		}

		static JsonObject League(string id, long start, long end)
		{
			return new JsonObject
			{
				["league_id"] = id, ["name"] = id, ["start_time"] = start, ["end_time"] = end,
				["configs"] = new JsonArray(
					new JsonObject { ["config_type"] = "leaderboards", ["config_data"] = new JsonArray(new JsonObject { ["lb_id"] = id + "_lb", ["lb_name"] = id, ["lb_save_order"] = "replace" }) },
					new JsonObject { ["config_type"] = "platform", ["config_data"] = new JsonArray(new JsonObject { ["game_id"] = "YOUR_GAME_ID", ["device"] = "Android" }) },
					new JsonObject { ["config_type"] = "custom", ["config_data"] = new JsonArray(new JsonObject
					{
						["EntryCondition"] = "0", ["LeagueImage"] = "", ["PvPMode"] = "1", ["ScoreMultiplier"] = "1", ["MultiplierCap"] = "2",
						["BaseScore"] = "100", ["PerfectionPoints"] = "10", ["EnergyCore"] = "1", ["FindOppCost"] = "coin|10", ["FindNewOppCost"] = "coin|20",
						["FightWinSteel"] = "5;6;7;8", ["FightLoseSteel"] = "1;1;1;1", ["MilestonePoints"] = "500", ["Milestone1Rewards"] = "Steel;Steel;100"
					}) })
			};
		}

		void Serve()
		{
			try
			{
				while (m_listener.IsListening)
				{
					HttpListenerContext c = m_listener.GetContext();
					string body = null;
					try
					{
						body = Answer(c.Request.HttpMethod, c.Request.Url.AbsolutePath, new StreamReader(c.Request.InputStream).ReadToEnd());
					}
					catch (Exception e)
					{
						Console.Error.WriteLine(c.Request.Url.AbsolutePath + ": " + e.Message);
					}
					c.Response.StatusCode = body == null ? 404 : 200;
					byte[] bytes = Encoding.UTF8.GetBytes(body ?? "not found");
					c.Response.OutputStream.Write(bytes, 0, bytes.Length);
					c.Response.Close();
				}
			}
			catch (HttpListenerException) { }
			catch (ObjectDisposedException) { }
		}

		// The body of the answer, or null for not found.
		string Answer(string method, string path, string request)
		{
			JsonObject data = JsonNode.Parse(File.ReadAllText(m_dataFile)).AsObject();
			string clock = (string)data["Clock"];
			DateTimeOffset now = string.IsNullOrEmpty(clock) ? DateTimeOffset.UtcNow : DateTimeOffset.Parse(clock, System.Globalization.CultureInfo.InvariantCulture);
			switch (path)
			{
			case "/":
				return "ok";
			case "/ServerTime/time.php":
				return now.UtcDateTime.ToString("yyyy-M-d", System.Globalization.CultureInfo.InvariantCulture);
			case "/timerapi/getTimerData":
				return Timer(now);
			case "/api/fetchRunningLeague":
				return method == "POST" ? Leagues(data, request, now, true) : null;
			case "/leagueapi/fetchUpcomingLeague":
				return method == "POST" ? Leagues(data, request, now, false) : null;
			}
			return null;
		}

		// The daily timer: its id is the day's number since 1970 (UTC), running out at the next midnight.
		static string Timer(DateTimeOffset now)
		{
			long ms = now.ToUnixTimeMilliseconds();
			const long day = 86400000;
			return new JsonObject
			{
				["status"] = "ok",
				["timerData"] = new JsonObject
				{
					["timeId"] = ms / day, ["timeRemaining"] = day - ms % day, ["interval"] = day,
					["startDateTime"] = ms - ms % day, ["endDateTime"] = ms - ms % day + day, ["currentDateTime"] = ms
				}
			}.ToJsonString();
		}

		// The leagues running now (started, not ended) or upcoming (not yet started), at most the request's count.
		static string Leagues(JsonObject data, string request, DateTimeOffset now, bool running)
		{
			long seconds = now.ToUnixTimeSeconds();
			JsonNode asked = string.IsNullOrEmpty(request) ? null : JsonNode.Parse(request);
			int count = asked?["count"] != null ? (int)asked["count"] : -1;
			var leagues = data["Leagues"].AsArray().Where(l => running ? (long)l["start_time"] <= seconds && seconds < (long)l["end_time"] : seconds < (long)l["start_time"]);
			if (count > 0)
				leagues = leagues.Take(count);
			JsonArray list = new JsonArray(leagues.Select(l => l.DeepClone()).ToArray());
			return new JsonObject { ["status"] = "ok", ["count"] = list.Count, ["leagues"] = list }.ToJsonString();
		}

		public void Dispose()
		{
			m_listener.Close();
		}
	}
}
