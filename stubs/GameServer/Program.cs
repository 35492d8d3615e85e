// Stand-in for the game's web service: runs GameServer on the port given (8080 by default) until killed.
using System;
using System.Threading;

internal static class Program {
	public static void Main(string[] args) {
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		var server = new GameServer(port);
		server.Start();
		Console.WriteLine("Listening on " + server.UrlBase);
		Thread.Sleep(Timeout.Infinite);
	}
}
