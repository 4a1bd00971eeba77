/*
 * Drives the settings, menu pop-up, serial code, invitation, web view, terms and account-binding
 * screens of a running game host. Each test checks both the screen text and the requests the test
 * server received. A test starts a player from a JSON status and acts through Device calls, clicks
 * and typed text, advancing the engine by seconds between steps. To check that a change persisted,
 * it sets pageStatus to Menu and starts past the title again. Numbered clones ("#k") pick the k-th
 * instance of a prefab.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class SettingsMenuTests : HostRun
{
	/// <summary>
	/// Status used by most tests; tutorialId 0 is the value the tutorial-end test expects once the
	/// tutorial is done.
	/// </summary>
	const string FINISHED = "{\"tutorialId\":0,\"userName\":\"Rei\",\"myPageCardId\":50}";
	const string PAGES = "/MainPageController/uiRoot/";
	const string POPUP = "/MainPageController/headerController/menuPanel";
	/// <summary>
	/// The same window serves both the name and the comment edits: the comment tests type into its
	/// input after ChangeCommentButton.
	/// </summary>
	const string NAME_WINDOW = PAGES + "SettingPrefab(Clone)/changeUserNameWindow";

	static GameObject MainPage()
	{
		return Device.Find("/MainPageController");
	}

	/// <summary>The k-th button of the menu pop-up (1 information ... 11 account binding), tapped.</summary>
	static void Menu(int k)
	{
		// The header button and the pop-up's Show are called before the grid button is looked up
		// by path.
		Device.Call(Device.Find("/MainPageController/headerController"), "ShowMenuButton", null);
		Device.Call(Device.Find(POPUP), "Show", null);
		// The first clone has no suffix and later ones have "#k": Menu(1) clicks
		// "menuButtonPrefab(Clone)", while Menu(8) clicks "menuButtonPrefab(Clone)#8".
		Device.Click(Device.Find(POPUP + "/grid/menuButtonPrefab(Clone)" + (k == 1 ? "" : "#" + k)));
		// One second of engine time lets the tapped page open before the caller inspects it.
		Engine.Run(1);
	}

	[Fact]
	public void SettingsTurnedOffStayOffAtTheNextStartWithoutMusic()
	{
		StartAs(FINISHED);
		// Music plays at the first start, so the null clip after the restart comes from the saved
		// setting.
		Assert.NotNull(Device.Find("/AudioManager/BgmSource").GetComponent<AudioSource>().clip);
		Menu(8);
		var page = Device.Find(PAGES + "SettingPrefab(Clone)");
		foreach (var button in new[] { "BGMButton", "SEButton", "VibrationButton" }) {
			Device.Call(page, button, null);
		}

		// Setting pageStatus to Menu before starting past the title stands for a later start of
		// the same player, as Restart does in ShopTests.
		PlayerStatus.pageStatus = PageStatus.Menu;
		StartPastTheTitle(server, 6);

		Assert.Null(Device.Find("/AudioManager/BgmSource").GetComponent<AudioSource>().clip);
		Device.Call(MainPage(), "MoveToSetting", null);
		// After the restart, each of the three boxes must hide its On sprite (alpha 0) and show
		// its Off sprite (alpha 1).
		foreach (var box in new[] { "bgmBox", "seBox", "vibrationBox" }) {
			Assert.Equal(0f, Device.Find(PAGES + "SettingPrefab(Clone)/" + box + "/OnButton").GetComponent<UISprite>().alpha);
			Assert.Equal(1f, Device.Find(PAGES + "SettingPrefab(Clone)/" + box + "/OffButton").GetComponent<UISprite>().alpha);
		}
	}

	[Fact]
	public void NewNameAndCommentAreKeptByTheServerAndTheNameShowsInTheHeader()
	{
		StartAs(FINISHED);
		Device.Call(MainPage(), "MoveToSetting", null);
		var page = Device.Find(PAGES + "SettingPrefab(Clone)");
		var window = Device.Find(NAME_WINDOW);

		Device.Call(page, "ChangeUserNameButton", null);
		// Before anything is typed, the decision button is listed as disabled.
		Assert.Contains(NAME_WINDOW + "/button (disabled)", Screen());
		// Spaces around the name make the header's "[Kaworu]" show that the name was trimmed.
		Device.TypeText(Device.Find(NAME_WINDOW + "/input"), " Kaworu ");
		Device.Call(window, "CheckNameLength", null);
		Device.Call(window, "DecisionButton", null);
		Engine.Run(1);
		Assert.Contains("/headerController/playerName [Kaworu]", Screen());
		Assert.Contains("[新しい名前を設定しました]", Screen());

		Device.Call(page, "ChangeCommentButton", null);
		Device.TypeText(Device.Find(NAME_WINDOW + "/input"), "よろしく");
		Device.Call(window, "DecisionButton", null);
		Engine.Run(1);

		// The restart checks that name and comment come back after a new start, not only on the
		// running page.
		PlayerStatus.pageStatus = PageStatus.Menu;
		StartPastTheTitle(server, 6);
		Assert.Contains("/headerController/playerName [Kaworu]", Screen());
		Assert.Equal("よろしく", PlayerStatus.comment);
	}

	[Fact]
	public void NameAndCommentLongerThanTheirLimitsAreRefusedBeforeAnyRequest()
	{
		StartAs(FINISHED);
		Device.Call(MainPage(), "MoveToSetting", null);
		var page = Device.Find(PAGES + "SettingPrefab(Clone)");
		var window = Device.Find(NAME_WINDOW);
		var input = Device.Find(NAME_WINDOW + "/input");
		// The request count taken here is the start point handed to Calls, so the empty check
		// below covers every refused attempt.
		var before = server.Received.Count;

		Device.Call(page, "ChangeUserNameButton", null);
		// Thirteen letters is one over the 12-character name limit; the 21 'あ' below are one over
		// the 20-character comment limit.
		Device.TypeText(input, "ABCDEFGHIJKLM");
		Device.Call(window, "DecisionButton", null);
		Assert.Contains("[名前は12文字以内で入力してください]", Screen());
		Device.Call(page, "ChangeCommentButton", null);
		Device.TypeText(input, new string('あ', 21));
		Device.Call(window, "DecisionButton", null);
		Assert.Contains("[コメントは20文字以内で入力してください]", Screen());
		// With only blanks, CheckNameLength leaves the button disabled.
		Device.TypeText(input, "   ");
		Device.Call(window, "CheckNameLength", null);
		Assert.False(Device.Find(NAME_WINDOW + "/button").GetComponent<UIButton>().isEnabled);
		Assert.Empty(Calls(before));

		// Exactly 20 characters and the padded 12 letters are both accepted, so each limit
		// includes its bound; the comment request is sent before the name request.
		Device.TypeText(input, new string('あ', 20));
		Device.Call(window, "DecisionButton", null);
		Device.Call(page, "ChangeUserNameButton", null);
		Device.TypeText(input, "  ABCDEFGHIJKL  ");
		Device.Call(window, "DecisionButton", null);
		Engine.Run(1);
		Assert.Equal(new[] { "option/comment", "option/result" }, Calls(before));
		// Both the server and the device hold the trimmed name.
		Assert.Equal("ABCDEFGHIJKL", server.Received.Last().Value["userName"]);
		Assert.Equal("ABCDEFGHIJKL", PlayerStatus.playerName);
	}

	[Fact]
	public void SerialCodeOfARunningCampaignGoesToThePresentsOnceAndWrongOrUsedCodesAreRefusedWithTheReason()
	{
		StartAs(FINISHED);
		// Menu(4) opens the serial code page, where the first listed campaign has no suffix and
		// the second is "#2".
		Menu(4);
		var page = PAGES + "SerialCodePrefab(Clone)";
		var screen = Screen();
		Assert.Contains(page + "/scrollView/campaignButtonPrefab(Clone)/titleLabel [配信記念キャンペーン]", screen);
		Assert.Contains(page + "/scrollView/campaignButtonPrefab(Clone)#2/titleLabel [雑誌連動キャンペーン]", screen);
		Assert.DoesNotContain("終了したキャンペーン", screen);
		Device.Click(Device.Find(page + "/scrollView/campaignButtonPrefab(Clone)"));
		var input = Device.Find(page + "/inputController/input");
		var inputController = Device.Find(page + "/inputController");

		// Each case pairs a typed code with the expected error text, where null means no error. A
		// wrong code is refused, the valid code padded with spaces is accepted, and the same code
		// typed again is refused as used.
		foreach (var (code, reason) in new[] { ("WRONG", "シリアルコードが正しくありません"), (" A7K2M9Q4 ", null), ("A7K2M9Q4", "このシリアルコードは使用済みです") }) {
			// Hiding the panel first makes HasError report only this submission.
			ErrorPanel.Instance.Hide();
			Device.TypeText(input, code);
			Device.Call(inputController, "SubmitCode", null);
			Engine.Run(1);
			Assert.Equal(reason, ErrorPanel.Instance.HasError() ? Device.Find("/ErrorPanel/errorMessage").GetComponent<UILabel>().text : null);
		}
		Assert.Contains("/AlertPanel/alertLabel [プレゼントに送りました]", Screen());

		// The menu's present button label is read once the menu has had two seconds to load.
		Device.Call(MainPage(), "MoveToMenu", null);
		Engine.Run(2);
		Assert.Contains(PAGES + "MenuPrefab(Clone)/presentButton/presentLabel [5]", Screen());
	}

	[Fact]
	public void InvitationOpensFromLevelTenWithTheCodeThatANewPlayersTutorialTakes()
	{
		// Level 9 is one below the level that opens invitation, so Menu(3) shows only an alert and
		// sends no request.
		StartAs("{\"tutorialId\":0,\"userName\":\"Rei\",\"level\":9}");
		var before = server.Received.Count;
		Menu(3);
		Assert.Contains("/AlertPanel/alertLabel [レベル10以上で招待機能が解放されます]", Screen());
		Assert.Empty(Calls(before));
		// The invitation code is the user id kept in the prefs; the later long.Parse and the
		// window's id label both rely on this.
		var code = PlayerPrefs.GetString("evaUserId");

		// A second phone at tutorial step 9 enters the first player's code on the invitation step.
		StartAs("{\"tutorialId\":9}", phone: SecondPhone);
		Device.TypeText(Device.Find("/TutorialManager/inviteTutorial/input"), code);
		Device.Call(Device.Find("/TutorialManager/inviteTutorial"), "DecisionButton", null);
		Engine.Run(1);
		Assert.Contains("[招待が成立しました。]", Screen());

		// The first user is raised to level 10 on the server, so after the restart the third
		// banner opens the invitation window.
		server.SetUser(long.Parse(code), "{\"userStatus\":{\"level\":10}}");
		PlayerStatus.pageStatus = PageStatus.Menu;
		StartPastTheTitle(server, 6);
		Device.Click(Device.Find(PAGES + "MenuPrefab(Clone)/advController/content/bannerPrefab(Clone)#3"));
		Engine.Run(1);
		var screen = Screen();
		Assert.Contains("/NGUIRoot/InvitationWindow(Clone)/idLaebl [" + code + "]", screen);
		Assert.Contains("/NGUIRoot/InvitationWindow(Clone)/explainLabel [1人招待成功\nあと9人招待可能]", screen);
		// ClipId copies the shown code to the clipboard.
		Device.Call(Device.Find("/NGUIRoot/InvitationWindow(Clone)"), "ClipId", null);
		Assert.Equal(code, UniPasteBoard.clipBoardString);
	}

	[Fact]
	public void WebViewsOpenTheirSignedPagesWithTheirTitlesAndClose()
	{
		StartAs(FINISHED);
		Menu(1);
		var window = "/NGUIRoot/WebViewPrefab(Clone)";
		var screen = Screen();
		Assert.Contains(window + "/BGTop/Title <index_Info>", screen);
		Assert.Contains(window + "/BGTop/TitleBG <indexBG_orange>", screen);
		// The information page's URL carries deviceKind=2, rev=1, a sig, a numeric ts, and ends
		// with ver=1.0.
		Assert.Matches("/webview/news/list\\?deviceKind=2&rev=1&sig=[^&]+&ts=\\d+&ver=1.0$", UnityEngine.Object.FindObjectOfType<WebViewObject>().url);
		Device.Click(Device.Find(window + "/CloseButton"));
		Engine.Run(1);
		// Closing must destroy the web view object as well as its window.
		Assert.Null(UnityEngine.Object.FindObjectOfType<WebViewObject>());
		Assert.DoesNotContain(window, Screen());

		Menu(5);
		// The help page's URL also ends with the player's user id.
		Assert.EndsWith("&userId=" + PlayerPrefs.GetString("evaUserId"), UnityEngine.Object.FindObjectOfType<WebViewObject>().url);
		Assert.Contains(window + "/BGTop/Title <index_Help>", Screen());

		// Log captures the OpenURL lines that the contact menu item and the rule page's TOSButton
		// write.
		Assert.Contains("OpenURL: http://support.example/contact", Log(() => Menu(6)));
		Menu(9);
		Assert.Contains("OpenURL: http://eva.example/terms_android", Log(() => Device.Call(Device.Find(PAGES + "RulePrefab(Clone)"), "TOSButton", null)));
	}

	[Fact]
	public void TermsOfANewerVersionShowAtTheTitleUntilClosed()
	{
		// A terms version of 2 against an agreed version of 1 opens the terms web view at the
		// title, before any main page exists.
		StartAs("{\"tutorialId\":0,\"tosVersion\":2,\"agreedTosVersion\":1}");

		Assert.Contains("/webview/tos?", UnityEngine.Object.FindObjectOfType<WebViewObject>().url);
		var screen = Screen();
		Assert.Contains("/NGUIRoot/WebViewPrefab(Clone)/BGTop/Title <index_rule>", screen);
		Assert.Contains("/NGUIRoot/WebViewPrefab(Clone)/UnderButtonSprite <btn_Consent>", screen);
		Assert.Null(UnityEngine.Object.FindObjectOfType<MainPageController>());

		Device.Click(Device.Find("/NGUIRoot/WebViewPrefab(Clone)/CloseButton"));
		// Closing records version 2 as agreed; a tap on the title then leads to the main page.
		Assert.Equal(2, PlayerStatus.agreedtosVersion);
		Device.Click(Device.Find("/TitleEffectController"));
		Engine.Run(6);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<MainPageController>());
	}

	[Fact]
	public void AccountBoundOnOnePhoneTakesASecondPhoneToThatUser()
	{
		StartAs(FINISHED);
		// The first phone's user id, which the second phone must end up with.
		var first = PlayerPrefs.GetString("evaUserId");
		Device.Call(MainPage(), "MoveToRalbenor", null);
		var page = Device.Find(PAGES + "RalbenorPrefab(Clone)");
		// No account before the login screen: the resume sends nothing. An account linked to no one takes no one over.
		Device.Call(page, "OnApplicationPause", "false");
		Device.Call(page, "AccountAssunmption", null);
		// The resume after AccountAssunmption is what sends the takeover request, which fails
		// here.
		Device.Call(page, "OnApplicationPause", "false");
		Engine.Run(1);
		Assert.True(ErrorPanel.Instance.HasError());
		ErrorPanel.Instance.Hide();
		Device.Call(page, "RegisterRalbenorId", null);
		Device.Call(page, "OnApplicationPause", "false");
		Engine.Run(1);
		Assert.Contains("ID連携に成功しました]", Screen());
		// Only one login and one bind reached the ralbenor APIs.
		Assert.Equal(new[] { "ralbenor/login", "ralbenor/bind" }, Calls().Where(api => api.StartsWith("ralbenor/")));

		StartAs("{\"tutorialId\":0,\"userName\":\"Asuka\"}", phone: SecondPhone);
		Device.Call(MainPage(), "MoveToRalbenor", null);
		page = Device.Find(PAGES + "RalbenorPrefab(Clone)");
		// The account is linked to the first user: this one can't bind it, and is told so.
		Device.Call(page, "RegisterRalbenorId", null);
		Device.Call(page, "OnApplicationPause", "false");
		Engine.Run(1);
		var refused = Screen();
		Assert.DoesNotContain("ID連携に成功しました]", refused);
		Assert.Contains("/AlertPanel/alertLabel [ID連携に失敗しました]", refused);
		// A refused bind must not leave the loading overlay on screen.
		Assert.DoesNotContain("/PopUpLoading/root", refused);
		// Taking over the bound account returns to the title; the effect is finished and the title
		// tapped to reach the main page.
		Device.Call(page, "AccountAssunmption", null);
		Device.Call(page, "OnApplicationPause", "false");
		Engine.Run(30);
		Device.Call(Device.Find("/TitleEffectController"), "FinishEffect", null);
		Device.Click(Device.Find("/TitleEffectController"));
		Engine.Run(6);

		// The second phone now holds the first user's id and name.
		Assert.Equal(first, PlayerPrefs.GetString("evaUserId"));
		var screen = Screen();
		Assert.Contains("/headerController/playerName [Rei]", screen);
		Assert.DoesNotContain("/PopUpLoading/root", screen);
	}
}
