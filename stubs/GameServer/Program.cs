// Stand-in for the game's server (not available here): the console start. Usage: GameServer [port=8080] [seed.json]; runs until Ctrl+C or stdin closes.
using System;
using System.Threading;

namespace GameServerStandIn
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Server server = new Server();
			server.Start(args.Length > 0 ? int.Parse(args[0]) : 8080, args.Length > 1 ? args[1] : null);
			Console.WriteLine("game server stand-in at " + server.Url);
			ManualResetEvent done = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
			new Thread(() => { while(Console.In.ReadLine() != null) {} done.Set(); }) { IsBackground = true }.Start();
			done.WaitOne();
			server.Stop();
		}
	}
}
