/*
 * Plays the card page's screens end to end against the host server, starting from the user in
 * data/user.json. Open logs in, optionally gives the server a new state for that user and restarts
 * past the title so the client loads it, then opens the card menu and the named screen; one engine
 * run follows each step so the new screen is built. Tests then tap, hold or call UI handlers by
 * name. They check the screen text, the requests the server received and PlayerStatus, and they
 * read the list grid by user card id through Listed, Icon and Tap.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// The card page's screens, for the server's starting user (data/user.json): cards 1 (card 1, in
/// deck 1), 2 and 3 (card 2), 4 (card 3), 5 and 6 (card 4, an R), 7 (card 113, an SR), and 30000 gold.
/// </summary>
public class CardScreenTests : HostRun
{
	const string FINISHED = "{\"tutorialId\":0,\"userName\":\"Rei\"}";
	const string GRID = "/CardIconGridController/CardListCamera/CardListRoot/Grid";

	/// <summary>The card page's screen that the button of that name opens, for a user whose state the server was given.</summary>
	void Open(string screen, string userStatus = FINISHED, string userState = null)
	{
		StartAs(userStatus);
		// A state given after login reaches the client only on the next login, so the engine
		// starts again past the title, with the page status set so it returns to the menu.
		if (userState != null) {
			server.SetUser(long.Parse(PlayerPrefs.GetString("evaUserId")), userState);
			PlayerStatus.pageStatus = PageStatus.Menu;
			StartPastTheTitle(server, 6);
		}
		Device.Call(Device.Find("/MainPageController"), "MoveToCardMenu", null);
		Engine.Run(1);
		Device.Call(Device.Find("/MainPageController/uiRoot/CardPagePrefab(Clone)"), screen, null);
		Engine.Run(1);
	}

	static GameObject UI()
	{
		return Device.Find("/UI");
	}

	/// <summary>The list's icons that show a card (the formation's take-off icon shows none).</summary>
	static CardListIcon[] Listed()
	{
		// Grid order is kept, so ListedCardIds shows the screen's sort.
		return Device.Find(GRID).GetComponentsInChildren<CardListIcon>().Where(i => i.card != null && i.state != IconState.TakeOff).ToArray();
	}

	static CardListIcon Icon(long userCardId)
	{
		return Listed().First(i => i.card.userCardId == userCardId);
	}

	static long[] ListedCardIds()
	{
		return Listed().Select(i => i.card.cardId).ToArray();
	}

	static void Tap(long userCardId)
	{
		Device.Click(Icon(userCardId).gameObject);
	}

	/// <summary>A finger held on the icon until its detail opens, then lifted.</summary>
	static void Hold(GameObject icon)
	{
		// The same object twelve times over: the finger never moves, so the press lasts long
		// enough to count as a hold rather than a tap.
		Device.Drag(Enumerable.Repeat(icon, 12).ToArray());
	}

	Card Owned(long userCardId)
	{
		// Null once the card has been used or sold, which the tests check after each request.
		return PlayerStatus.cardList.FirstOrDefault(c => c.userCardId == userCardId);
	}

	[Fact]
	public void CardListShowsTheCardsAndKeepsItsSortAtTheNextStart()
	{
		Open("CardList");

		var screen = Screen();
		Assert.Contains("/UI/posessionCardNum [7枚所持　最大50]", screen);
		// Seven cards in the default element-first order; only user card 1, which is in deck 1,
		// carries the deck mask.
		Assert.Equal(new long[] { 4, 4, 3, 113, 1, 2, 2 }, ListedCardIds());
		Assert.True(Icon(1).transform.Find("deckMask").gameObject.activeSelf);
		Assert.False(Icon(2).transform.Find("deckMask").gameObject.activeSelf);
		var sort = Device.Find("/UI/sortWindow");
		Device.Call(UI(), "SortButton", null);
		// Element 1 in level order: cards 4 and 3, which are of other elements, drop out.
		Device.Call(sort, "ChangeAttribute", "1");
		Device.Call(sort, "ChagneTarget", "level レベル順");
		Device.Call(sort, "CloseSortWindow", null);
		Assert.Equal(new long[] { 113, 1, 2, 2 }, ListedCardIds());

		// A restart to the menu; the sort label and the filtered order must come back from what
		// the sort window saved.
		PlayerStatus.pageStatus = PageStatus.Menu;
		StartPastTheTitle(server, 6);
		Device.Call(Device.Find("/MainPageController"), "MoveToCardMenu", null);
		Device.Call(Device.Find("/MainPageController/uiRoot/CardPagePrefab(Clone)"), "CardList", null);
		Engine.Run(1);
		Assert.Contains("/UI/sortButtonLabel [レベル順]", Screen());
		Assert.Equal(new long[] { 113, 1, 2, 2 }, ListedCardIds());
	}

	[Fact]
	public void HoldOnACardShowsItsDetailAndSetsItToMyPageAlsoAfterARestartButAHelpersCardHasNoSuchButton()
	{
		Open("CardList");

		// User card 5 is card 4, an R, whose cap is level 40 and whose cost is 4.
		Hold(Icon(5).gameObject);
		var screen = Screen();
		Assert.Contains("/CardWindow/cardInformationController/statusRenderer/cardName [カード7]", screen);
		Assert.Contains("/CardWindow/cardInformationController/statusRenderer/cardLevel [Lv 1/40]", screen);
		Assert.Contains("/CardWindow/cardInformationController/cardCost [4]", screen);
		Assert.Contains("/CardWindow/cardInformationController/bar/needExp [next 150]", screen);
		Assert.True(Device.Find("/CardWindow/setMyPageButton").activeSelf);
		Device.Call(Device.Find("/CardWindow"), "SetCardToMyPage", null);
		Device.Call(Device.Find("/CardWindow"), "BackButton", null);
		Assert.Null(GameObject.Find("/CardWindow"));
		Device.Click(Device.Find("/MainPageController/headerController/BackButton"));
		Device.Call(Device.Find("/MainPageController"), "MoveToMenu", null);
		Engine.Run(1);
		// Card 4's big art, its id padded to four digits, now shows on the menu after the my-page
		// call.
		Assert.Contains("/MainPageController/uiRoot/MenuPrefab(Clone)/characterTexture <0004_bigcard>", Screen());

		// A friend's leader card, opened through a helper icon, shows the same window without the
		// set-to-my-page button.
		var helper = new Response.Friend();
		helper.Parse((System.Collections.IDictionary)MiniJSON.Json.Deserialize("{\"userId\":7,\"level\":12,\"userName\":\"Asuka\",\"friendStatus\":4,"
			+ "\"loginSituation\":\"\",\"comment\":\"\",\"leaderCardStatus\":{\"userCardId\":3,\"cardId\":113,\"rank\":1,\"level\":10,\"maxLevel\":60,"
			+ "\"hp\":600,\"atk\":400,\"def\":250,\"recovery\":60,\"createTime\":0,\"exp\":0,\"leaderSkillId\":2,\"memberSkillId\":2}}"));
		var icon = new GameObject("helperIcon").AddComponent<SimpleCardIcon>();
		icon.SetFriend(helper);
		Device.Click(icon.gameObject);
		Engine.Run(1);
		Assert.Contains("/CardWindow/cardInformationController/statusRenderer/cardName [カード3]", Screen());
		Assert.False(Device.Find("/CardWindow").transform.Find("setMyPageButton").gameObject.activeSelf);

		PlayerStatus.pageStatus = PageStatus.Menu;
		StartPastTheTitle(server, 6);
		// The my-page card survives the restart.
		Assert.Contains("/MainPageController/uiRoot/MenuPrefab(Clone)/characterTexture <0004_bigcard>", Screen());
	}

	[Fact]
	public void PowerUpAddsTheMaterialsExpToTheBaseAndRaisesItsStatusAfterTheRareAlertAndTakesItsGold()
	{
		Open("PowerUp");

		Tap(1);
		Device.Call(UI(), "DecisionIcon", null);
		Device.Call(UI(), "SelectMaterialButton", null);
		// Against base card 1 (element 1), card 2 at level 1 gives 50 × 1.5 = 75 and card 4 gives
		// 150, for 225 EXP; the gold is base level 1 × 100 × 2 materials = 200.
		Tap(2);
		Tap(5);
		var screen = Screen();
		Assert.Contains("/UI/footerInfo/getExpLabel [EXP 225]", screen);
		Assert.Contains("/UI/footerInfo/gold/priceLabel [200G]", screen);
		Device.Call(UI(), "DecisionIcon", null);
		Assert.Contains("/UI/confirmWindow/confirmWindowController/baseCardDetail/afterLevel [Lv 2/20]", Screen());
		// Card 4 is an R, so this call only opens the alert; the request goes out on
		// PowerUpConnection.
		Device.Call(UI(), "PowerUp", null);
		Assert.True(Device.Find("/UI/alertController").activeSelf);
		Assert.DoesNotContain("card/composition", Calls());
		Device.Call(UI(), "PowerUpConnection", null);
		Engine.Run(1);

		var sent = server.Received.Last(r => r.Key == "card/composition").Value;
		Assert.Equal("1", sent["baseUserCardId"]);
		Assert.Equal("2,5", sent["useUserCardId[]"]);
		Assert.Equal(new long[] { 2, 225 }, new[] { Owned(1).level, Owned(1).exp });
		Assert.Null(Owned(2));
		Assert.Null(Owned(5));
		Assert.Equal(29800, PlayerStatus.money);
		// Card 1's master row: HP 300 to 1200, ATK 200 to 800, DEF 100 to 400, REC 30 to 90 over the N rarity's levels 1 to 35.
		var status = "/UI/confirmWindow/confirmWindowController/baseCardDetail/statusRenderer/";
		Assert.Contains(status + "cardLevel [Lv 2/20]", Screen());
		// Stats grow linearly over the 34 level steps and are truncated: HP 300 + 900/34 ≈ 326.5
		// shows 326, and ATK 200 + 600/34 ≈ 217.6 shows 217.
		Assert.Equal(new[] { "326", "217", "108", "31" }, new[] { "cardHP", "cardAttack", "cardDeffence", "cardRecovery" }.Select(l => Device.Find(status + l).GetComponent<UILabel>().text));
	}

	[Fact]
	public void PowerUpMaterialsThatCostMoreGoldThanThePlayerHasAreRefused()
	{
		Open("PowerUp", "{\"tutorialId\":0,\"userName\":\"Rei\",\"money\":150}");

		Tap(1);
		Device.Call(UI(), "DecisionIcon", null);
		Device.Call(UI(), "SelectMaterialButton", null);
		// With 150 gold, one material costs 1 × 100 = 100 and is allowed, so the decision button's
		// line ends without the disabled mark.
		Tap(2);
		Assert.Contains("/UI/decisionButton\n", Screen());
		// A second material would make the cost 200, more than the 150 held, so it is refused with
		// the alert.
		Tap(3);

		Assert.Contains("/UI/decisionButton (disabled)", Screen());
		Assert.Contains("/AlertPanel/alertLabel [強化費用が足りません]", Screen());
	}

	[Fact]
	public void LimitBreakRaisesTheBasesRankWithItsCopyAndStartsTheNextRoundWithoutABase()
	{
		// A third copy of card 4 (user card 8): the base still has a copy after the round.
		var cards = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "user.json")))["userCardList"].AsArray();
		var copy = cards.First(c => (long)c["userCardId"] == 5).DeepClone();
		copy["userCardId"] = 8;
		cards.Add(copy);
		Open("LimitBreak", FINISHED, "{\"userCardList\":" + cards.ToJsonString() + "}");

		// Only cards with another copy are listed: card 4 as user cards 5, 6 and 8, and card 2 as
		// 2 and 3; cards 1, 3 and 113 have one each.
		Assert.Equal(new long[] { 4, 4, 4, 2, 2 }, ListedCardIds());
		Tap(5);
		Device.Call(UI(), "DecisionIcon", null);
		Device.Call(UI(), "SelectMaterialButton", null);
		// With base 5 chosen, only card 4's copies are left to pick from.
		Assert.Equal(new long[] { 4, 4, 4 }, ListedCardIds());
		Tap(6);
		Device.Call(UI(), "DecisionIcon", null);
		// The next rank, 2, times 10000.
		Assert.Contains("/UI/confirmWindow/confirmWindowController/goldLabel/priceLabel [20000G]", Screen());
		Device.Call(UI(), "LimitBreak", null);
		Engine.Run(1);

		var sent = server.Received.Last(r => r.Key == "card/overlimit").Value;
		Assert.Equal(new[] { "5", "6" }, new[] { sent["baseUserCardId"], sent["useUserCardId"] });
		// Rank 2 lifts the R's level cap from 40 to 45, and 30000 − 20000 leaves 10000 gold.
		Assert.Equal(new long[] { 2, 45 }, new[] { Owned(5).rank, Owned(5).maxLevel });
		Assert.Null(Owned(6));
		Assert.Equal(10000, PlayerStatus.money);
		Assert.Contains("/UI/confirmWindow/confirmWindowController/restLimitBreakNum [残2]", Screen());
		Engine.Run(6);
		Assert.Null(GameObject.Find("/CardWindow"));
		Device.Call(UI(), "CancenButton", null);
		// After the round the list has user cards 5 and 8 of card 4 and user cards 2 and 3 of card
		// 2, and no icon stays the base.
		Assert.Equal(new long[] { 4, 4, 2, 2 }, ListedCardIds());
		Assert.DoesNotContain(Listed(), i => i.state == IconState.Base);
		Assert.Contains("/UI/decisionButton (disabled)", Screen());
	}

	[Fact]
	public void SellRefusesDeckCardsAndSellsTheOthersForTheirPriceAfterTheRareAlert()
	{
		Open("Sellout");

		// A hold shows the card's detail and chooses nothing.
		Hold(Icon(4).gameObject);
		Assert.Contains("/CardWindow/cardInformationController/statusRenderer/cardName [カード6]", Screen());
		Device.Call(Device.Find("/CardWindow"), "BackButton", null);
		Assert.Equal(IconState.Normal, Icon(4).state);
		Tap(1);
		// User card 1 is in deck 1, so the tap marks it in use and does not choose it for sale.
		Assert.Equal(IconState.InUse, Icon(1).state);
		Tap(4);
		Tap(6);
		// Card 4 at level 1 sells for 150, which leaves 50 for card 3 at level 1.
		Assert.Contains("/UI/goldLabel/priceLabel [200G]", Screen());
		Device.Call(UI(), "DecisionButton", null);
		Device.Call(UI(), "SellButton", null);
		// Card 4 is an R, so the sale first asks through the alert.
		Assert.True(Device.Find("/UI/sellAlertControlller").activeSelf);
		Assert.DoesNotContain("card/sale", Calls());
		Device.Call(UI(), "Sell", null);
		Engine.Run(1);

		Assert.Equal("4,6", server.Received.Last(r => r.Key == "card/sale").Value["useUserCardId[]"]);
		// 30000 + 200; the list keeps user cards 5, 7, 1, 2 and 3.
		Assert.Equal(30200, PlayerStatus.money);
		Assert.Null(Owned(4));
		Assert.Null(Owned(6));
		Assert.Equal(new long[] { 4, 113, 1, 2, 2 }, ListedCardIds());
		Assert.Contains("/UI/confirmWindow/confirmWindowController/explanationLabel [売却完了]", Screen());
		// The emptied slot shows no detail of the card sold.
		Device.Click(Device.Find("/UI/confirmWindow/confirmWindowController/sellCardGrid/icon1"));
		Engine.Run(1);
		Assert.Null(GameObject.Find("/CardWindow"));
	}

	[Fact]
	public void SellingTheMostCardsAtOnceLeavesTheOthersFreeToChoose()
	{
		// Eight more copies of card 2 (user cards 8 to 15): eleven N cards out of the deck.
		var cards = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "user.json")))["userCardList"].AsArray();
		for (var id = 8; id <= 15; id++) {
			var copy = cards.First(c => (long)c["userCardId"] == 2).DeepClone();
			copy["userCardId"] = id;
			cards.Add(copy);
		}
		Open("Sellout", FINISHED, "{\"userCardList\":" + cards.ToJsonString() + "}");

		// Ten taps reach the limit of one sale, so the eleventh sellable card stays fixed until
		// the sale is done.
		foreach (var id in new long[] { 2, 3, 4, 8, 9, 10, 11, 12, 13, 14 }) {
			Tap(id);
		}
		Assert.Equal(IconState.Fixed, Icon(15).state);
		Device.Call(UI(), "SellButton", null);
		Engine.Run(1);

		Assert.Equal("2,3,4,8,9,10,11,12,13,14", server.Received.Last(r => r.Key == "card/sale").Value["useUserCardId[]"]);
		// After the sale the same card can be chosen again.
		Tap(15);
		Assert.Equal(IconState.Sell, Icon(15).state);
	}

	[Fact]
	public void FormationPutsCardsIntoTheDecksAndBackSavesThemForTheNextLogin()
	{
		Open("Formation");

		// A hold on the leader shows its detail and leaves its slot unselected.
		Hold(Device.Find("/UI/DeckScrollView/Deck1/Card1"));
		Device.Call(Device.Find("/CardWindow"), "BackButton", null);
		Assert.Equal(DeckIconState.CardInserted, Device.Find("/UI/DeckScrollView/Deck1/Card1").GetComponent<DeckCardIcon>().state);
		// Slot 2 of deck 1 gets user card 5 (card 4, cost 4): 3 + 4 = 7 of the 20.
		Device.Click(Device.Find("/UI/DeckScrollView/Deck1/Card2"));
		Tap(5);
		Assert.Contains("/UI/deckStatus/cost [7/20]", Screen());
		Device.Call(UI(), "NextDeck", null);
		Assert.Contains("/UI/deckIndexLabel [Deck 02]", Screen());
		Tap(2);
		Device.Click(Device.Find("/UI/DeckScrollView/Deck2/Card1"));
		Device.Click(Device.Find("/MainPageController/headerController/BackButton"));
		Engine.Run(1);

		var sent = server.Received.Last(r => r.Key == "deck/edit").Value;
		// Slots left empty are sent as 0, as deck 1's third slot shows.
		Assert.Equal(new[] { "2", "1", "5", "0", "2", "1" }, new[] { "mainDeck", "deck1[1]", "deck1[2]", "deck1[3]", "deck2[1]", "deck3[1]" }.Select(k => sent[k]));
		Assert.Null(GameObject.Find("/UI"));
		// A restart must load the main deck and the deck slots from what deck/edit saved.
		PlayerStatus.pageStatus = PageStatus.Menu;
		StartPastTheTitle(server, 6);
		Assert.Equal(2, PlayerStatus.mainDeckNo);
		Assert.Equal(new long[] { 1, 5 }, PlayerStatus.Decks[0].cards.Values.Select(c => c.userCardId));
		Assert.Equal(2, PlayerStatus.GetMainDeck().Position(1).userCardId);
	}

	[Fact]
	public void FormationMarksTheCardsAndSlotsThatWouldPassTheMaxCost()
	{
		// Level 1: a cost of 20 at most. Deck 1: card 1 (cost 3) and card 113 (8); card 120 costs 12.
		Open("Formation", FINISHED, "{\"userCardList\":["
			+ "{\"userCardId\":1,\"cardId\":1,\"rank\":1,\"level\":1,\"maxLevel\":20,\"hp\":300,\"atk\":200,\"def\":100,\"recovery\":30,\"createTime\":0,\"exp\":0,\"leaderSkillId\":1,\"memberSkillId\":1},"
			+ "{\"userCardId\":2,\"cardId\":113,\"rank\":1,\"level\":1,\"maxLevel\":60,\"hp\":600,\"atk\":400,\"def\":250,\"recovery\":60,\"createTime\":0,\"exp\":0,\"leaderSkillId\":2,\"memberSkillId\":2},"
			+ "{\"userCardId\":3,\"cardId\":120,\"rank\":1,\"level\":1,\"maxLevel\":80,\"hp\":1500,\"atk\":1500,\"def\":1000,\"recovery\":100,\"createTime\":0,\"exp\":0,\"leaderSkillId\":2,\"memberSkillId\":2},"
			+ "{\"userCardId\":4,\"cardId\":4,\"rank\":1,\"level\":1,\"maxLevel\":40,\"hp\":350,\"atk\":250,\"def\":120,\"recovery\":35,\"createTime\":0,\"exp\":0,\"leaderSkillId\":1,\"memberSkillId\":1}],"
			+ "\"userDeckList\":[{\"deckNo\":1,\"deckCost\":11,\"deckCardList\":[{\"position\":1,\"userCardId\":1},{\"position\":2,\"userCardId\":2}]},"
			+ "{\"deckNo\":2,\"deckCost\":0,\"deckCardList\":[]},{\"deckNo\":3,\"deckCost\":0,\"deckCardList\":[]},"
			+ "{\"deckNo\":4,\"deckCost\":0,\"deckCardList\":[]},{\"deckNo\":5,\"deckCost\":0,\"deckCardList\":[]}]}");
		var deck = "/UI/DeckScrollView/Deck1/Card";
		// 3 + 8 = 11 of the 20 allowed.
		Assert.Contains("/UI/deckStatus/cost [11/20]", Screen());

		// With slot 3 chosen first, card 120 would make 11 + 12 = 23 and is marked over cost,
		// while card 4 makes 15 and stays normal; tapping card 120 anyway leaves the slot empty.
		Device.Click(Device.Find(deck + "3"));
		Assert.Equal(IconState.CostOver, Icon(3).state);
		Assert.Equal(IconState.Normal, Icon(4).state);
		Tap(3);
		Assert.Null(Device.Find(deck + "3").GetComponent<DeckCardIcon>().card);

		// A second click on slot 3 leaves no slot chosen, so the card is chosen first and the
		// slots are marked: putting it in slot 2 in place of card 113 gives 3 + 12 = 15, but
		// adding it to empty slot 4 would give 23 and refuses the card.
		Device.Click(Device.Find(deck + "3"));
		Tap(3);
		Assert.Equal(IconState.Selected, Icon(3).state);
		Assert.Equal(DeckIconState.CardInserted, Device.Find(deck + "2").GetComponent<DeckCardIcon>().state);
		Assert.Equal(DeckIconState.CostOver, Device.Find(deck + "4").GetComponent<DeckCardIcon>().state);
		Device.Click(Device.Find(deck + "4"));
		Assert.Null(Device.Find(deck + "4").GetComponent<DeckCardIcon>().card);
	}

	[Fact]
	public void LibraryShowsEachCardEverOwnedInTheSlotOfItsId()
	{
		Open("Library", FINISHED, "{\"libraryCardIds\":[50]}");

		// Card 50 was owned once but not now, so with the five owned card ids the library counts 6
		// of 120.
		Assert.Contains("library/main", Calls());
		Assert.Contains("/UI/posessionCardNum [6/120]", Screen());
		var grid = Device.Find(GRID).transform;
		Assert.Equal(120, grid.childCount);
		Assert.Equal(new long[] { 1, 2, 3, 4, 50, 113 }, ListedCardIds());
		// Each card sits at child index id − 1: card 50 at 49, card 113 at 112.
		Assert.Equal(new long[] { 50, 113 }, new[] { 49, 112 }.Select(i => grid.GetChild(i).GetComponent<CardListIcon>().card.cardId));
	}

	[Fact]
	public void CapturePageOpensFromTheMenuPopUpAndOpensItsLinks()
	{
		StartAs(FINISHED);
		var popup = "/MainPageController/headerController/menuPanel";
		Device.Call(Device.Find("/MainPageController/headerController"), "ShowMenuButton", null);
		Device.Call(Device.Find(popup), "Show", null);
		Device.Click(Device.Find(popup + "/grid/menuButtonPrefab(Clone)#7"));
		Engine.Run(1);

		var page = Device.Find("/MainPageController/uiRoot/CapturePrefab(Clone)");
		Assert.True(page.transform.Find("capturePage").gameObject.activeInHierarchy);
		Assert.Contains("OpenURL: https://capture.example/chapter1", Log(() => Device.Call(page, "OpenUrl", "https://capture.example/chapter1")));
	}
}
