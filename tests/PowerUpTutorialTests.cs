/*
 * Plays the power-up lesson of tutorial step 3 from the card page, through choosing a base card
 * and materials, to its end. It checks that ending the lesson reports the step to the server and
 * that no power-up request is ever sent.
 */
using Host;
using UnityEngine;
using Xunit;

public class PowerUpTutorialTests : HostRun
{
	const string PAGE = "/MainPageController/uiRoot/CardPagePrefab(Clone)";

	static void Tap(int icon)
	{
		// Taps the icon at that index of the card list grid: 0 is taken as the base, later taps
		// pick materials.
		Device.Click(Device.Find("/CardIconGridController/CardListCamera/CardListRoot/Grid").transform.GetChild(icon).gameObject);
	}

	[Fact]
	public void TheLessonFromTheCardPageToItsEndReportsTheStepWithoutAPowerUpRequest()
	{
		StartAs("{\"tutorialId\":3,\"userName\":\"Rei\"}");
		Assert.Contains("/TutorialMenuController/messageWindowRoot/messageWindowPrefab(Clone)/label [今のままでは使徒に勝つのは難しいかもしれない...", Screen());

		Device.Call(Device.Find(PAGE), "PowerUp", null);
		Device.Click(Device.Find(PAGE + "/RightSideButton/PowerUpButton"));
		Engine.Run(1);
		var ui = Device.Find("/UI");
		Tap(0);
		Device.Call(ui, "DecisionIcon", null);
		Device.Call(ui, "SelectMaterialButton", null);
		Tap(1);
		Tap(2);
		// Two materials leave the decision button off; the third turns it on.
		Assert.Contains("/UI/decisionButton (disabled)", Screen());
		Tap(3);
		Assert.Contains("/UI/decisionButton\n", Screen());
		Device.Call(ui, "DecisionIcon", null);
		Device.Call(ui, "PowerUp", null);
		Engine.Run(1);
		var screen = Screen();
		Assert.Contains("/UI/MessageWindowPanel/MessageWindow/label [強化されたわね", screen);
		Assert.Contains("/UI/confirmWindow/confirmWindowController/ShitoButton", screen);
		var before = server.Received.Count;
		Device.Call(ui, "CancenButton", null);
		Engine.Run(1);

		Assert.Equal("tutorial/result", Calls(before)[0]);
		Assert.DoesNotContain("card/composition", Calls());
		// tutorial/result moved the step from 3 to 4.
		Assert.Equal(4, PlayerStatus.tutorialId);
	}
}
