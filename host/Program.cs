// The start: plays the part of the engine's player on this machine, with the game server stand-in and the device's commands from standard input.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		/// <summary>The host name that the client first calls; mapped to the server stand-in.</summary>
		public const string API_HOST = "api.game.example";

		public static void Main(string[] args)
		{
			// One server for every data folder, as one server serves every phone.
			using (var server = GameServer.Server.Start(Path.Combine(Path.GetTempPath(), "game-server"))) {
				Boot(server, args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "game-data"));
				var device = new Device(Console.Out);
				string line;
				while ((line = Console.ReadLine()) != null) {
					device.Run(line);
				}
			}
		}

		/// <summary>
		/// A fresh engine on the data folder, talking to the server, with the first scene loaded.
		/// </summary>
		public static void Boot(GameServer.Server server, string dataPath)
		{
			Engine.Start(dataPath);
			Engine.HostMap[API_HOST] = "127.0.0.1:" + server.Port;
			Engine.Scenes = Scenes.Table;
			Application.LoadLevel(Scenes.First);
			Engine.Frame();
		}
	}
}
