using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The logged-in player's state: filled by Login, refreshed from each answer's userStatus block by
/// UpdateByJson, and changed in place by the screens.
/// </summary>
public static class PlayerStatus
{
	public static string playerName;
	public static string comment;
	public static int level;
	public static int exp;
	public static int money;
	public static int stone;
	public static int friendPoint;
	public static int stamina;
	public static long staminaRecoveryTime;
	public static int maxCardNum;
	public static int maxCardExtension;
	static int followNum;

	public static int tutorialId;
	public static int mainDeckNo;
	public static int myPageCardId;
	public static long lastPlayChapter;
	public static long tosVersion;
	public static long agreedtosVersion;
	public static bool checkAge;

	public static IList<Card> cardList;
	/// <summary>
	/// Five decks, deckNo 1 at index 0; null until login.
	/// </summary>
	public static IList<Response.Deck> Decks;

	public static PageStatus pageStatus;
	public static string nextScene = string.Empty;
	public static string scenarioName;

	/// <summary>
	/// Stamina, cost and follow limits come from the level table.
	/// </summary>
	public static int maxStamina {
		get { return (int)Master.UserLevel.Find(level).maxStaminaNum; }
	}

	public static int maxCost {
		get { return (int)Master.UserLevel.Find(level).maxCostNum; }
	}

	public static bool CanFollowFriend()
	{
		return followNum < Master.UserLevel.Find(level).maxFollowNum;
	}

	/// <summary>
	/// Tutorial ids run from 1; 0 means the tutorial is over.
	/// </summary>
	public static bool IsInTutorial()
	{
		return tutorialId > 0;
	}

	public static bool IsCardLimitOver()
	{
		return cardList.Count > maxCardNum;
	}

	public static Response.Deck GetMainDeck()
	{
		return Decks[mainDeckNo - 1];
	}

	/// <summary>
	/// Every card that sits in any deck, each once.
	/// </summary>
	public static IList<Card> GetDeckCardList()
	{
		return Decks.SelectMany(d => d.cards.Values).Where(c => c != null).Distinct().ToList();
	}

	/// <summary>
	/// Reads the login answer: the userStatus block (which at login also holds the tutorial step,
	/// main deck and terms versions), the cards (before the decks, which look their cards up in
	/// cardList), the decks and the chapters, split by their master's missionKind (1 normal, else
	/// special). Master data must be loaded first.
	/// </summary>
	public static void Login(IDictionary response)
	{
		var login = (IDictionary)response["login"];
		var status = (IDictionary)login["userStatus"];
		UpdateByJson(status);
		tutorialId = (int)(long)status["tutorialId"];
		mainDeckNo = (int)(long)status["mainDeckNo"];
		// The card that the player set on my page is kept on the device; else the server's (the tutorial's starter card).
		myPageCardId = UnityEngine.PlayerPrefs.GetInt("myPageCardId", (int)(long)status["myPageCardId"]);
		lastPlayChapter = (long)status["lastPlayChapter"];
		tosVersion = (long)status["tosVersion"];
		agreedtosVersion = (long)status["agreedTosVersion"];

		cardList = ((IList)login["userCardList"]).Cast<IDictionary>().Select(json => {
			Card card = new Card();
			card.Parse(json);
			return card;
		}).ToList();

		var deckList = new Response.DeckList();
		deckList.Parse((IList)login["userDeckList"]);
		Decks = deckList.decks;

		var chapters = Response.Chapter.ParseList((IList)login["chapterList"]);
		Response.Chapter.normals = chapters.Where(c => c.master.missionKind == 1).ToList();
		Response.Chapter.specials = chapters.Where(c => c.master.missionKind != 1).ToList();
	}

	/// <summary>
	/// Takes every value of a userStatus block; the block must be complete.
	/// </summary>
	public static void UpdateByJson(IDictionary userStatus)
	{
		var status = new Response.UserStatus();
		status.Parse(userStatus);
		playerName = status.userName;
		comment = status.comment;
		level = (int)status.level;
		exp = (int)status.exp;
		money = (int)status.money;
		stone = (int)status.stone;
		friendPoint = (int)status.friendPoint;
		stamina = (int)status.stamina;
		staminaRecoveryTime = status.staminaRecoveryTime;
		maxCardNum = (int)status.maxCardNum;
		maxCardExtension = (int)status.maxCardExtension;
		followNum = (int)status.followNum;
		checkAge = status.checkAge;
	}
}
