// Stand-in for the game server: the card screens' endpoints (power-up, limit break, sale, deck edit, library).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		const int MAX_MATERIAL_CARD_NUM = 10;
		const int MAX_RANK = 4;

		JsonObject CardsApi(string api, JsonObject user, Dictionary<string, string> form)
		{
			switch (api) {
			case "card/composition":
				return Composition(user, Long(form, "baseUserCardId"), Ids(form, "useUserCardId[]"));
			case "card/overlimit":
				return Overlimit(user, Long(form, "baseUserCardId"), Long(form, "useUserCardId"));
			case "card/sale":
				return Sale(user, Ids(form, "useUserCardId[]"));
			case "deck/edit":
				return DeckEdit(user, form);
			case "library/main":
				return LibraryMain(user);
			}
			return null;
		}

		/// <summary>The ids of a list field (its values joined by commas).</summary>
		static List<long> Ids(Dictionary<string, string> form, string key)
		{
			string value;
			return form.TryGetValue(key, out value) ? value.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(long.Parse).ToList() : new List<long>();
		}

		static JsonObject UserCard(JsonObject user, long userCardId)
		{
			return user["userCardList"].AsArray().Select(c => c.AsObject()).FirstOrDefault(c => (long)c["userCardId"] == userCardId);
		}

		static bool InDeck(JsonObject user, long userCardId)
		{
			return user["userDeckList"].AsArray().SelectMany(d => d["deckCardList"].AsArray()).Any(p => (long)p["userCardId"] == userCardId);
		}

		/// <summary>The master card ids that the user has ever owned, the cards held now included.</summary>
		static JsonArray Library(JsonObject user)
		{
			if (user["libraryCardIds"] == null) {
				user["libraryCardIds"] = new JsonArray();
			}
			var library = user["libraryCardIds"].AsArray();
			foreach (var cardId in user["userCardList"].AsArray().Select(c => (long)c["cardId"]).Distinct().ToList()) {
				if (!library.Any(id => (long)id == cardId)) {
					library.Add(cardId);
				}
			}
			return library;
		}

		/// <summary>The cards of those ids, each owned and in no deck, or the error that refuses them.</summary>
		static JsonObject Spendable(JsonObject user, List<long> userCardIds, List<JsonObject> cards)
		{
			if (userCardIds.Count == 0 || userCardIds.Distinct().Count() != userCardIds.Count) {
				return Error(400, "no cards");
			}
			foreach (var id in userCardIds) {
				var card = UserCard(user, id);
				if (card == null) {
					return Error(400, "カードが見つかりません");
				}
				if (InDeck(user, id)) {
					return Error(400, "デッキで使用中のカードです");
				}
				cards.Add(card);
			}
			return null;
		}

		/// <summary>The cards leave the box; the library keeps their ids.</summary>
		static void RemoveCards(JsonObject user, List<JsonObject> cards)
		{
			Library(user);
			foreach (var card in cards) {
				user["userCardList"].AsArray().Remove(card);
			}
		}

		/// <summary>The gold is taken, or the error that refuses it when the user has less.</summary>
		static JsonObject Pay(JsonObject user, long gold)
		{
			var status = Status(user);
			if ((long)status["money"] < gold) {
				return Error(400, "ゴールドが足りません");
			}
			status["money"] = (long)status["money"] - gold;
			return null;
		}

		/// <summary>
		/// Power-up: each material gives basicExp × level (× 1.5 of the base's element), as
		/// PowerUpController.CalcExp shows; the base's level, and with it its status, follows its exp
		/// in m_card_level up to its maxLevel; the cost is base level × 100 for each material.
		/// </summary>
		JsonObject Composition(JsonObject user, long baseUserCardId, List<long> userCardIds)
		{
			var baseCard = UserCard(user, baseUserCardId);
			var materials = new List<JsonObject>();
			var refusal = baseCard == null ? Error(400, "カードが見つかりません")
				: userCardIds.Contains(baseUserCardId) || userCardIds.Count > MAX_MATERIAL_CARD_NUM ? Error(400, "素材が不正です")
				: Spendable(user, userCardIds, materials) ?? Pay(user, (long)baseCard["level"] * 100 * materials.Count);
			if (refusal != null) {
				return refusal;
			}
			var baseMaster = Row("m_card", "cardId", (long)baseCard["cardId"]);
			long exp = 0;
			foreach (var material in materials) {
				var master = Row("m_card", "cardId", (long)material["cardId"]);
				var bonus = (long)master["elementType"] == (long)baseMaster["elementType"] ? 1.5 : 1.0;
				exp += (long)((long)master["basicExp"] * (long)material["level"] * bonus);
			}
			var levels = Table("m_card_level").Select(r => r.AsObject()).Where(r => (long)r["rarityId"] == (long)baseMaster["rarityId"] && (long)r["level"] <= (long)baseCard["maxLevel"]).ToList();
			exp = Math.Min((long)baseCard["exp"] + exp, levels.Max(r => (long)r["accumulateExp"]));
			baseCard["exp"] = exp;
			SetLevel(baseCard, baseMaster, levels.Where(r => (long)r["accumulateExp"] <= exp).Max(r => (long)r["level"]));
			RemoveCards(user, materials);
			return new JsonObject { ["compositionResult"] = new JsonObject {
				["successType"] = 1,
				["userCard"] = baseCard.DeepClone(),
				["userStatus"] = Status(user).DeepClone() } };
		}

		/// <summary>
		/// Limit break: a copy of the base's card below rank 4 raises the base's rank and its maxLevel
		/// (m_card_over_limit) for (rank + 1) × 10000 gold, and leaves the box.
		/// </summary>
		JsonObject Overlimit(JsonObject user, long baseUserCardId, long useUserCardId)
		{
			var baseCard = UserCard(user, baseUserCardId);
			var materials = new List<JsonObject>();
			var refusal = baseCard == null || baseUserCardId == useUserCardId ? Error(400, "カードが見つかりません")
				: (long)baseCard["rank"] >= MAX_RANK ? Error(400, "これ以上限界突破できません")
				: Spendable(user, new List<long> { useUserCardId }, materials)
				?? ((long)materials[0]["cardId"] != (long)baseCard["cardId"] ? Error(400, "同じカードではありません") : null)
				?? Pay(user, ((long)baseCard["rank"] + 1) * 10000);
			if (refusal != null) {
				return refusal;
			}
			var rank = (long)baseCard["rank"] + 1;
			var rarityId = (long)Row("m_card", "cardId", (long)baseCard["cardId"])["rarityId"];
			baseCard["rank"] = rank;
			baseCard["maxLevel"] = (long)Table("m_card_over_limit").First(r => (long)r["rank"] == rank && (long)r["rarityId"] == rarityId)["maxLevel"];
			RemoveCards(user, materials);
			return new JsonObject { ["overlimitResult"] = new JsonObject {
				["userCard"] = baseCard.DeepClone(),
				["userStatus"] = Status(user).DeepClone() } };
		}

		/// <summary>Sale: the cards leave the box for the sum of their master's salePrice × level.</summary>
		JsonObject Sale(JsonObject user, List<long> userCardIds)
		{
			var cards = new List<JsonObject>();
			var refusal = Spendable(user, userCardIds, cards);
			if (refusal != null) {
				return refusal;
			}
			var price = cards.Sum(c => (long)Row("m_card", "cardId", (long)c["cardId"])["salePrice"] * (long)c["level"]);
			Status(user)["money"] = (long)Status(user)["money"] + price;
			RemoveCards(user, cards);
			return new JsonObject { ["saleResult"] = new JsonObject { ["userStatus"] = Status(user).DeepClone() } };
		}

		/// <summary>
		/// Deck edit: the five decks as deck{n}[position] = userCardId (0 empty), each of the user's
		/// cards and within the cost of the user's level; mainDeck becomes the main deck.
		/// </summary>
		JsonObject DeckEdit(JsonObject user, Dictionary<string, string> form)
		{
			var maxCost = (long)Row("m_user_level", "level", (long)Status(user)["level"])["maxCostNum"];
			var decks = new JsonArray();
			for (var deckNo = 1; deckNo <= 5; deckNo++) {
				var cards = new JsonArray();
				long cost = 0;
				for (var position = 1; position <= 5; position++) {
					var userCardId = Long(form, "deck" + deckNo + "[" + position + "]");
					if (userCardId == 0) {
						continue;
					}
					var card = UserCard(user, userCardId);
					if (card == null) {
						return Error(400, "カードが見つかりません");
					}
					cost += (long)Row("m_card", "cardId", (long)card["cardId"])["cost"];
					cards.Add(new JsonObject { ["position"] = (long)position, ["userCardId"] = userCardId });
				}
				if (cost > maxCost) {
					return Error(400, "コストオーバーです");
				}
				decks.Add(new JsonObject { ["deckNo"] = (long)deckNo, ["deckCost"] = cost, ["deckCardList"] = cards });
			}
			var mainDeck = Long(form, "mainDeck");
			if (mainDeck < 1 || mainDeck > 5) {
				return Error(400, "デッキが見つかりません");
			}
			user["userDeckList"] = decks;
			Status(user)["mainDeckNo"] = mainDeck;
			return new JsonObject { ["deckEdit"] = new JsonObject { ["userDeckList"] = decks.DeepClone() } };
		}

		/// <summary>
		/// The library: the card ids that the user has ever owned, and the highest master card id, as
		/// the library's grid has a slot for each id from 1 up.
		/// </summary>
		JsonObject LibraryMain(JsonObject user)
		{
			var library = Library(user);
			return new JsonObject { ["libraryMain"] = new JsonObject {
				["libraryCardList"] = new JsonArray(library.Select(id => (JsonNode)new JsonObject { ["cardId"] = (long)id }).ToArray()),
				["userLibraryNum"] = library.Count,
				["totalLibraryNum"] = Table("m_card").Max(c => (long)c["cardId"]) } };
		}
	}
}
