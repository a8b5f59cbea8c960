// Stand-in for the game's web services, started on its own: `dotnet run --project stubs/WebServices -- PORT [DATA_FILE]`
// (or the settings GAME_WEB_PORT and GAME_WEB_DATA); the data file defaults to web_services.json in the working folder.
using System;
using System.Threading;

namespace WebServices
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_WEB_PORT") ?? "8080";
			string data = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("GAME_WEB_DATA") ?? "web_services.json";
			using (new WebServer(int.Parse(port), data))
			{
				Console.WriteLine("web services at http://127.0.0.1:" + port + " (data: " + data + ")");
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
