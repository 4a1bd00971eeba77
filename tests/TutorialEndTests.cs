/*
 * Covers the end of the tutorial: skipping the story, the name, card and invitation steps, and the
 * first start after the tutorial. Each test starts at a tutorialId, drives the TutorialManager
 * objects with Device calls, and checks the requests the test server received after a snapshot of
 * its count, as well as PlayerStatus.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class TutorialEndTests : HostRun
{
	static GameObject Find(string path)
	{
		return Device.Find(path);
	}

	[Fact]
	public void SkipDuringTheFirstStoryReportsEachStepUpToTheNameStep()
	{
		StartPastTheTitle(server, 3);
		var before = server.Received.Count;

		Device.Call(Find("/SkipTutorial"), "Skip", null);
		Engine.Run(5);

		// The skip reports six steps one by one and stops at step 7, the name step, with the input
		// already filled.
		Assert.Equal(Enumerable.Repeat("tutorial/result", 6), Calls(before));
		Assert.Equal(7, PlayerStatus.tutorialId);
		Assert.NotEqual("", Find("/TutorialManager/nameTutorial/input").GetComponent<UIInput>().value);
	}

	[Fact]
	public void LastStepsReachTheMainMenuWhereALaterStartLogsIn()
	{
		StartAs("{\"tutorialId\":7}");
		var before = server.Received.Count;

		Device.TypeText(Find("/TutorialManager/nameTutorial/input"), "Shinji");
		Device.Call(Find("/TutorialManager/nameTutorial"), "OkButton", null);
		Engine.Run(1);
		var card = Find("/TutorialManager/cardTutorial");
		Device.Call(card, "OKButton", null);
		Device.Call(card, "NextButton", null);
		Device.Call(card, "SelectCardButton", null);
		Device.Call(card, "DecisionCard", null);
		Engine.Run(2);
		Device.Call(Find("/TutorialManager/inviteTutorial"), "InputCancelButton", null);
		Engine.Run(8);

		// The whole sequence runs from name to end, then login and mypage.
		Assert.Equal(new[] { "tutorial/name", "tutorial/card", "tutorial/invite", "tutorial/end", "login", "mypage" }, Calls(before));
		// Called after NextButton, the chosen card is sent as 2; cancelling the invitation input
		// is sent as skip 1.
		Assert.Equal("2", server.Received.Single(r => r.Key == "tutorial/card").Value["selectCardNo"]);
		Assert.Equal("1", server.Received.Single(r => r.Key == "tutorial/invite").Value["skip"]);
		Assert.Equal(0, PlayerStatus.tutorialId);
		// The chosen card is id 46, whose big image shows on the main page.
		Assert.Contains(PlayerStatus.cardList, c => c.cardId == 46);
		var screen = Screen();
		Assert.Contains("/MainPageController/headerController/playerName [Shinji]", screen);
		Assert.Contains("/characterTexture <0046_bigcard>", screen);

		// Another server on the same state folder, and the same phone: straight to the main menu.
		using (var again = GameServer.Server.Start(dataPath + "-server")) {
			StartPastTheTitle(again, 6);

			Assert.Equal(new[] { "inspection", "master", "login", "mypage" }, again.Received.Select(r => r.Key).Where(api => !api.Contains('.') && !api.StartsWith("assets/")));
			Assert.Contains("/MainPageController/headerController/playerName [Shinji]", Screen());
		}
	}

	[Fact]
	public void FailedCardChoiceCanBeCancelledOutOfTheLoading()
	{
		StartAs("{\"tutorialId\":8}");
		var card = Find("/TutorialManager/cardTutorial");
		Device.Call(card, "OKButton", null);
		server.FailNext("tutorial/card", "{\"error\":{\"errorCode\":500,\"errorMessage\":\"busy\"}}");
		Device.Call(card, "DecisionCard", null);
		Engine.Run(1);
		// The failed card choice leaves the loading overlay up.
		Assert.Contains("/PopUpLoading/root", Screen());

		Device.Click(Object.FindObjectOfType<ErrorButton>().gameObject);
		// The error button clears both the overlay and the error.
		Assert.DoesNotContain("/PopUpLoading/root", Screen());
		Assert.False(ErrorPanel.Instance.HasError());
	}

	[Fact]
	public void NameStepKeepsTheTrimmedNameOfAtMostTwelveCharacters()
	{
		StartAs("{\"tutorialId\":7}");
		var name = Find("/TutorialManager/nameTutorial");
		var input = Find("/TutorialManager/nameTutorial/input");
		var before = server.Received.Count;

		Device.TypeText(input, "   ");
		Device.Call(name, "CheckNameLength", null);
		// Blanks alone keep the button disabled.
		Assert.False(Find("/TutorialManager/nameTutorial/button").GetComponent<UIButton>().isEnabled);

		Device.TypeText(input, "ABCDEFGHIJKLM");
		Device.Call(name, "OkButton", null);
		Engine.Run(1);
		Assert.Contains("[名前は12文字以内で入力してください]", Screen());
		// Thirteen letters are refused before any request.
		Assert.Empty(Calls(before));

		Device.TypeText(input, "  ABCDEFGHIJKL  ");
		Device.Call(name, "CheckNameLength", null);
		Device.Call(name, "OkButton", null);
		Engine.Run(1);
		// Padded letters are sent trimmed to exactly 12, and the card step follows.
		Assert.Equal("ABCDEFGHIJKL", server.Received.Single(r => r.Key == "tutorial/name").Value["userName"]);
		Assert.NotNull(Find("/TutorialManager/cardTutorial/infoWindow"));
	}

	[Fact]
	public void InvitationStepRefusesAnUnknownCode()
	{
		StartAs("{\"tutorialId\":9}");

		Device.TypeText(Find("/TutorialManager/inviteTutorial/input"), "999999");
		Device.Call(Find("/TutorialManager/inviteTutorial"), "DecisionButton", null);
		Engine.Run(1);

		Assert.Contains("/ErrorPanel/errorMessage [招待IDが見つかりません]", Screen());
		// An unknown code shows its error and the tutorial does not end.
		Assert.DoesNotContain("tutorial/end", Calls());
	}
}
