/*
 * Checks the main page of a player who has finished the tutorial: my page's card, present count,
 * login bonus and banner carousel. It also checks that the footer and the header pop-up move
 * between pages, that the pop-up's buttons change when the server's review flag is set, and that
 * the header recovers stamina. Each test boots through StartAs and then calls page methods by name
 * on /MainPageController.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class MainMenuTests : HostRun
{
	/// <summary>
	/// A finished player with a name and the card that my page shows.
	/// </summary>
	const string FINISHED = "{\"tutorialId\":0,\"userName\":\"Rei\",\"myPageCardId\":50}";
	const string MENU = "/MainPageController/uiRoot/MenuPrefab(Clone)";
	const string POPUP = "/MainPageController/headerController/menuPanel";

	static GameObject MainPage()
	{
		return Device.Find("/MainPageController");
	}

	[Fact]
	public void MyPageShowsBannersPresentsAndTodaysLoginBonusOnce()
	{
		StartAs(FINISHED);

		var screen = Screen();
		Assert.Contains(MENU + "/characterTexture <0050_bigcard>", screen);
		// Four presents wait in the box from the starting data.
		Assert.Contains(MENU + "/presentButton/presentLabel [4]", screen);
		Assert.Contains("/LoginBonusWindow(Clone)/message [ゴールド\n1000G]", screen);
		Assert.Contains("/LoginBonusWindow(Clone)/itemContainer/Day1/itemIconPrefab(Clone)/stampEffect(Clone)", screen);
		Assert.Contains("/LoginBonusWindow(Clone)/itemContainer/Day7/itemIconPrefab(Clone)/dayLabel [7日目]", screen);
		var carousel = Device.Find(MENU + "/advController/content").GetComponent<UICenterOnChild>();
		Assert.Equal(3, carousel.transform.childCount);
		var first = carousel.centeredObject;
		// Three seconds are enough for the carousel to center another banner.
		Engine.Run(3);
		Assert.NotEqual(first, carousel.centeredObject);

		Device.Call(Device.Find("/NGUIRoot/LoginBonusWindow(Clone)"), "Hide", null);
		// Hiding the bonus window opens the news list in the webview.
		Assert.Contains("/webview/news/list?", Object.FindObjectOfType<WebViewObject>().url);

		// The same day's next visit of my page: no bonus; a banner's tap opens its page.
		Device.Call(MainPage(), "MoveToStageSelect", null);
		Device.Call(MainPage(), "MoveToMenu", null);
		Engine.Run(2);
		// Only the first visit's bonus controller exists, so the revisit added no second bonus.
		Assert.Single(Object.FindObjectsOfType<LoginBonusController>());
		// Tapping this banner moves the player to the stage select page.
		Device.Click(Device.Find(MENU + "/advController/content/bannerPrefab(Clone)#2"));
		Assert.Equal(PageStatus.StageSelect, PlayerStatus.pageStatus);
	}

	[Fact]
	public void FooterAndMenuPopUpMoveToTheirPages()
	{
		StartAs(FINISHED);
		var footer = "/MainPageController/FooterFrame/footerButtons/";

		Device.Call(MainPage(), "MoveToFriend", null);
		Engine.Run(1);
		var screen = Screen();
		Assert.Contains("/headerController/titleSprite <title_friend>", screen);
		Assert.Contains(footer + "friendButton (disabled)", screen);
		Assert.DoesNotContain(footer + "menuButton (disabled)", screen);
		Device.Call(MainPage(), "MoveToStageSelect", null);
		Engine.Run(1);
		// On stage select the header's page title is hidden by a zero alpha.
		Assert.Equal(0f, Device.Find("/MainPageController/headerController/pageTitle").GetComponent<UISprite>().alpha);
		Assert.Contains(footer + "stageSelectButton (disabled)", Screen());

		Device.Call(Device.Find("/MainPageController/headerController"), "ShowMenuButton", null);
		Device.Call(Device.Find(POPUP), "Show", null);
		// Each pop-up button's first child holds its sprite, read in grid order.
		var sprites = Device.Find(POPUP + "/grid").transform.Cast<Transform>().Select(b => b.GetChild(0).GetComponent<UISprite>().spriteName);
		Assert.Equal(new[] { "btn_menu_info", "btn_menu_present", "btn_menu_invitation", "btn_menu_serial", "btn_menu_help", "btn_menu_contact",
			"btn_menu_capture", "btn_menu_setting", "btn_menu_rule", "btn_menu_title", "btn_menu_ralbenor" }, sprites);
		var before = server.Received.Count;
		Device.Click(Device.Find(POPUP + "/grid/menuButtonPrefab(Clone)#10"));
		Engine.Run(1);
		// The tap's first request, with asset and image loads left out, is inspection.
		Assert.Equal("inspection", Calls(before).First());
	}

	[Fact]
	public void MenuPopUpHidesInvitationSerialCodeAndAccountButtonsInReview()
	{
		// With review on, the invitation, serial and last buttons are left out, eight remaining in
		// the same order.
		server.Review = true;
		StartAs(FINISHED);

		Device.Call(Device.Find("/MainPageController/headerController"), "ShowMenuButton", null);
		Device.Call(Device.Find(POPUP), "Show", null);

		var sprites = Device.Find(POPUP + "/grid").transform.Cast<Transform>().Select(b => b.GetChild(0).GetComponent<UISprite>().spriteName);
		Assert.Equal(new[] { "btn_menu_info", "btn_menu_present", "btn_menu_help", "btn_menu_contact",
			"btn_menu_capture", "btn_menu_setting", "btn_menu_rule", "btn_menu_title" }, sprites);
	}

	[Fact]
	public void HeaderRecoversStaminaByWholeIntervalsAndCountsDownTheRest()
	{
		StartAs(FINISHED);
		// 1000 s past with a 360 s interval is two whole intervals (720 s), so stamina goes 5 → 7
		// and the recovery time moves on by 720. The 280 s left over leave 80 s to wait, shown as
		// 1 min 20 s, or 19 s if a second ticks.
		var start = TimeUtil.UnixTime() - 1000;
		PlayerStatus.stamina = 5;
		PlayerStatus.staminaRecoveryTime = start;

		Engine.Frame();

		Assert.Equal(7, PlayerStatus.stamina);
		Assert.Equal(start + 720, PlayerStatus.staminaRecoveryTime);
		var screen = Screen();
		Assert.Contains("/headerController/staminaLabel [7/10]", screen);
		Assert.Matches(@"/headerController/recoveryTimeLabel \[1分(19|20)秒で回復\]", screen);

		// Five more intervals would take 7 to 12, which is capped at the maximum of 10.
		PlayerStatus.staminaRecoveryTime = TimeUtil.UnixTime() - 5 * 360;
		Engine.Frame();

		Assert.Equal(10, PlayerStatus.stamina);
		Assert.Contains("/headerController/recoveryTimeLabel [行動力MAX]", Screen());
	}
}
