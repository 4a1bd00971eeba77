/*
 * Boots the game with the server set to fail one endpoint and checks how each error reply is
 * shown. A normal error shows its own message with no buttons, and it wins over an error in the
 * same reply. Code 304 asks for an update with one button that opens the store URL, and code 305
 * opens the maintenance news. Any other code shows a system error. Buttons collects the label
 * texts under every error button.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class RequestErrorTests : HostRun
{
	static string[] Buttons()
	{
		return UnityEngine.Object.FindObjectsOfType<ErrorButton>().SelectMany(b => b.GetComponentsInChildren<UILabel>()).Select(l => l.text).ToArray();
	}

	[Fact]
	public void NormalErrorShowsTheServersMessageWithoutButtons()
	{
		server.FailNext("login", "{\"normalError\":{\"normalErrorCode\":1001,\"normalErrorMessage\":\"このアカウントは停止されています\"}}");
		Program.Boot(server, dataPath);
		Engine.Run(30);

		Assert.Contains("[このアカウントは停止されています]", Screen());
		Assert.Empty(Buttons());
		// The error stays up and the boot stops before the title scene.
		Assert.True(ErrorPanel.Instance.HasError());
		Assert.Null(UnityEngine.Object.FindObjectOfType<TitleEffectController>());
	}

	[Fact]
	public void NormalErrorWinsOverError()
	{
		server.FailNext("inspection", "{\"normalError\":{\"normalErrorCode\":1,\"normalErrorMessage\":\"お知らせ\"},\"error\":{\"errorCode\":304,\"errorMessage\":\"market://details\"}}");
		Program.Boot(server, dataPath);
		Engine.Run(5);

		Assert.Contains("[お知らせ]", Screen());
		Assert.Empty(Buttons());
	}

	[Fact]
	public void Error304AsksForTheUpdateAndOpensTheStoreUrl()
	{
		server.FailNext("inspection", "{\"error\":{\"errorCode\":304,\"errorMessage\":\"market://details?id=com.example.eva\"}}");
		Program.Boot(server, dataPath);
		Engine.Run(5);

		Assert.Contains("[対応バージョンのアプリではありません。\n更新してください。]", Screen());
		Assert.Equal(new[] { "更新する" }, Buttons());

		// The click is seen only in the log, which holds the store URL; after it the error is
		// cleared.
		Assert.Contains("market://details?id=com.example.eva", Log(() => Device.Click(UnityEngine.Object.FindObjectOfType<ErrorButton>().gameObject)));
		Assert.False(ErrorPanel.Instance.HasError());
	}

	[Fact]
	public void Error305OpensTheMaintenanceNews()
	{
		server.FailNext("inspection", "{\"error\":{\"errorCode\":305,\"errorMessage\":\"maintenance\"}}");
		Program.Boot(server, dataPath);
		Engine.Run(5);

		var news = UnityEngine.Object.FindObjectOfType<WebViewObject>();
		// Inspection failed, so the client still calls the first host.
		Assert.StartsWith("http://" + Program.API_HOST + "/webview/news/list?", news.url);
		Assert.True(news.visibility);
		Assert.Empty(Buttons());
		var screen = Screen();
		// The server's text is not shown; the webview carries the maintenance title and offers no
		// close button.
		Assert.DoesNotContain("[maintenance", screen);
		Assert.Contains("/WebViewPrefab(Clone)/BGTop/Title <index_maintenance>", screen);
		Assert.DoesNotContain("/CloseButton", screen);
	}

	[Fact]
	public void OtherErrorCodesShowASystemErrorInsteadOfTheServersText()
	{
		server.FailNext("master", "{\"error\":{\"errorCode\":500,\"errorMessage\":\"table m_card is locked\"}}");
		Program.Boot(server, dataPath);
		Engine.Run(30);

		var screen = Screen();
		Assert.Contains("[システムエラーが発生しました]", screen);
		Assert.DoesNotContain("table m_card is locked", screen);
		Assert.Empty(Buttons());
		// Master loading failed, so master data is not initialized.
		Assert.False(Master.MasterInitializer.Instance.initialized);
	}
}
