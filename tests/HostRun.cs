using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>A run of the game as the host starts it: the server stand-in and a fresh engine data folder.</summary>
public abstract class HostRun : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	protected readonly GameServer.Server server;
	readonly TextWriter console = Console.Out;
	readonly StringWriter log = new StringWriter();

	protected HostRun()
	{
		server = GameServer.Server.Start(dataPath + "-server");
		Console.SetOut(TextWriter.Synchronized(log));
	}

	/// <summary>A test fails when the run threw: the engine logs what a script throws and goes on.</summary>
	public void Dispose()
	{
		Console.SetOut(console);
		server.Dispose();
		foreach (var path in new[] { dataPath, dataPath + "-server" }) {
			if (Directory.Exists(path)) {
				Directory.Delete(path, true);
			}
		}
		var thrown = log.ToString().Split('\n').Where(line => line.StartsWith("Error: ") && line.Contains("Exception")).ToArray();
		Assert.True(thrown.Length == 0, string.Join("\n", thrown));
	}

	/// <summary>What the player sees: each active object with the text of its labels.</summary>
	protected static string Screen()
	{
		var screen = new StringWriter();
		new Device(screen).Show();
		return screen.ToString();
	}

	/// <summary>What the engine logged while the action ran.</summary>
	protected string Log(Action action)
	{
		var from = log.ToString().Length;
		action();
		return log.ToString().Substring(from);
	}

	/// <summary>The endpoints that the server received, from the request numbered from on.</summary>
	protected string[] Calls(int from = 0)
	{
		return server.Received.Skip(from).Select(r => r.Key).Where(api => !api.StartsWith("assets/") && !api.StartsWith("images/")).ToArray();
	}

	/// <summary>A second phone's data folder.</summary>
	protected string SecondPhone { get { return Path.Combine(dataPath, "second-phone"); } }

	/// <summary>The game started on that server with this data folder (or the phone's given), past the title's tap, then run for the seconds given.</summary>
	protected void StartPastTheTitle(GameServer.Server on, float seconds, string phone = null)
	{
		Program.Boot(on, phone ?? dataPath);
		Engine.Run(30);
		var title = UnityEngine.Object.FindObjectOfType<TitleEffectController>().gameObject;
		Device.Call(title, "FinishEffect", null);
		Device.Click(title);
		Engine.Run(seconds);
	}

	/// <summary>
	/// A player whose state the server was given (the userStatus values of the JSON, then the other
	/// keys of state), started again.
	/// </summary>
	protected void StartAs(string userStatus, string state = "{}", string phone = null)
	{
		// The page that a fresh process opens, with no card detail open; the game's static state outlives a boot in one process.
		PlayerStatus.pageStatus = PageStatus.Menu;
		CardDetailController.isShow = false;
		Program.Boot(server, phone ?? dataPath);
		Engine.Run(30);
		server.SetUser(Me(), "{\"userStatus\":" + userStatus + "}");
		server.SetUser(Me(), state);
		StartPastTheTitle(server, 6, phone);
	}

	/// <summary>The first mission of the stage select shown (or the one of that button), from its detail with the first helper and the deck turned to (forward from the main deck), and the battle after its countdown.</summary>
	protected static void StartTheFirstMission(string button = "missionButtonPrefab(Clone)", int decksForward = 0)
	{
		Device.Call(Device.Find("/MainPageController/uiRoot/MIssionSelectPrefab(Clone)/missionList/missionScrollView/" + button), "Mission", null);
		Engine.Run(2);
		Device.Call(Device.Find("/NGUIRoot/MissionDetailPrefab(Clone)/friendSelectPanel/friendScrollView/friendMenuButtonPrefab(Clone)"), "SelectButton", null);
		for (var i = 0; i < decksForward; i++) {
			Device.Call(Device.Find("/NGUIRoot/MissionDetailPrefab(Clone)/selectDeckPanel/deckScrollView"), "Forward", null);
		}
		Device.Call(Device.Find("/NGUIRoot/MissionDetailPrefab(Clone)"), "Attack", null);
		Engine.Run(16);
	}

	/// <summary>The longest run of linked pieces (at most 6) from the path's last piece on.</summary>
	protected static void Longest(List<Puzzle.Piece> path, ref List<Puzzle.Piece> best)
	{
		if (path.Count > best.Count) {
			best = path;
		}
		if (path.Count == 6) {
			return;
		}
		foreach (var next in path.Last().GetLinkablePieces().Where(p => !path.Contains(p))) {
			Longest(new List<Puzzle.Piece>(path) { next }, ref best);
		}
	}

	/// <summary>The player's user id, as the client keeps it.</summary>
	protected static long Me()
	{
		return long.Parse(PlayerPrefs.GetString("evaUserId"));
	}
}
