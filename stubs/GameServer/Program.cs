// Stand-in for the game server: the console program, serving until stopped (Ctrl+C).
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main()
		{
			Server server = new Server();
			server.Start();
			Console.WriteLine("game server stand-in on " + ServerInfo.HOST + ", ports " + string.Join(", ", Server.PORTS) + " (Ctrl+C stops)");
			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			stop.WaitOne();
			server.Stop();
		}
	}
}
