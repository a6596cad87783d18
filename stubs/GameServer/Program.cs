// Game-server stand-in: the console start. dotnet run --project stubs/GameServer -- --port N
using System;
using System.Threading;

namespace GameServer
{
	static class Program
	{
		static int Main(string[] args)
		{
			int port = 8080;
			for (int i = 0; i < args.Length; i++) {
				if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port)) {
					i++;
				}
				else {
					Console.Error.WriteLine("usage: GameServer [--port N]");
					return 2;
				}
			}
			Server server = Server.Start(port);
			server.Log = Console.Error;
			Console.WriteLine("GameServer: serving " + server.BaseUrl);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
