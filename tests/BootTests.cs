/*
 * Boots the program against the test server and checks the requests it sends in order: a first run
 * registers through setup before loading master data and logging in, a returning run skips setup,
 * an inspection answer whose asset bundle URL leads nowhere shows the download error, and a tap
 * after the title effect starts the first tutorial story.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class BootTests : HostRun
{
	[Fact]
	public void FirstRunRegistersLoadsMasterAndLogsInToTheTitleEffect()
	{
		Program.Boot(server, dataPath);
		Engine.Run(30);

		Assert.Equal(new[] { "inspection", "setup/first", "setup/comp", "master", "login" }, Calls());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<TitleEffectController>());
		var comp = server.Received.Single(r => r.Key == "setup/comp").Value;
		// The tpid sent with setup/comp is the user id that the client stored.
		Assert.Equal(PlayerPrefs.GetString("evaUserId"), comp["tpid"]);
		Assert.Equal(1, PlayerStatus.tutorialId);
		Assert.True(Master.MasterInitializer.Instance.initialized);
	}

	[Fact]
	public void ReturningRunLogsInWithTheStoredUser()
	{
		Program.Boot(server, dataPath);
		Engine.Run(30);
		var userId = PlayerPrefs.GetString("evaUserId");
		// The request count after the first boot, so Calls(firstRun) lists only the second boot's
		// requests.
		var firstRun = server.Received.Count;

		Program.Boot(server, dataPath);
		Engine.Run(30);

		Assert.Equal(new[] { "inspection", "master", "login" }, Calls(firstRun));
		Assert.Equal(userId, server.Received.Last(r => r.Key == "login").Value["pid"]);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<TitleEffectController>());
	}

	[Fact]
	public void FailedAssetMapShowsTheDownloadError()
	{
		server.FailNext("inspection", "{\"inspection\":{\"url\":\"" + server.Url + "\",\"assetBundleUrl\":\"" + server.Url + "assets/none\",\"utageResourceUrl\":\"\",\"review\":false}}");
		Program.Boot(server, dataPath);
		Engine.Run(5);

		Assert.Contains("/ErrorPanel/errorMessage [データタウンロードに失敗しました。]", Screen());
		Assert.Equal(new[] { "inspection" }, Calls());
	}

	[Fact]
	public void TapAfterTheTitleEffectPlaysTheFirstTutorialStory()
	{
		StartPastTheTitle(server, 3);

		Assert.NotNull(UnityEngine.Object.FindObjectOfType<ScenarioPlayer>());
		Assert.Equal("Tutorial1", PlayerStatus.scenarioName);
		Assert.DoesNotContain("tutorial/result", Calls());

		Engine.Run(3);

		Assert.Contains("tutorial/result", Calls());
		Assert.Equal(2, PlayerStatus.tutorialId);
	}
}
