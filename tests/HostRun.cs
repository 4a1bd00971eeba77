using System;
using System.IO;

/// <summary>A run of the game as the host starts it: the server stand-in and a fresh engine data folder.</summary>
public abstract class HostRun : IDisposable
{
	protected readonly GameServer.Server server = GameServer.Server.Start();
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	public void Dispose()
	{
		server.Dispose();
		if (Directory.Exists(dataPath)) {
			Directory.Delete(dataPath, true);
		}
	}
}
