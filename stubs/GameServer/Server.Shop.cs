// Stand-in for the game server: the gacha (list and draws) and the shop (stone packs and their payment, stamina recovery, card box expansion).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		// The stones that a stamina recovery or a card box expansion costs, and the slots that an expansion adds.
		const long SHOP_PRICE = 5;
		const long EXTENSION_SLOTS = 5;

		// The error that the client answers by fetching its stones again (payment/stone).
		const long STONE_SHORT = 3901;

		JsonObject ShopApi(string api, JsonObject user, Dictionary<string, string> form)
		{
			switch (api) {
			case "gacha/list":
				return GachaList(user);
			case "gacha/result":
				return GachaResult(user, Long(form, "gachaId"));
			case "shop/stone/list":
				return StoneList(user, form);
			case "payment/result":
				return PaymentResult(user, form);
			case "payment/stone":
				return new JsonObject { ["paymentStone"] = new JsonObject { ["userStatus"] = Status(user).DeepClone() } };
			case "shop/recovery/stamina":
				return RecoveryStamina(user);
			case "shop/card/extension":
				return CardExtension(user);
			}
			return null;
		}

		/// <summary>Each gacha's lots: the weight of each rarity and the cards that its page recommends (data/gacha.json).</summary>
		JsonObject Lots(long gachaId)
		{
			return JsonNode.Parse(File.ReadAllText(Path.Combine(dataPath, "gacha.json")))[gachaId.ToString()].AsObject();
		}

		/// <summary>The gachas of m_gacha, each with the user's first-draw flag and its recommended cards.</summary>
		JsonObject GachaList(JsonObject user)
		{
			var list = new JsonArray();
			foreach (var gacha in Table("m_gacha").OrderBy(g => (long)g["sort"])) {
				var id = (long)gacha["gachaId"];
				var recommends = new JsonArray();
				foreach (var card in Lots(id)["recommendCardList"].AsArray()) {
					recommends.Add(new JsonObject { ["cardId"] = (long)card["cardId"], ["imagePath"] = Url + "images/" + (string)card["image"] });
				}
				list.Add(new JsonObject {
					["gachaId"] = id,
					["isFirst"] = !UserArray(user, "gachaDrawn").Any(d => (long)d == id),
					["recommendCardList"] = recommends });
			}
			return new JsonObject { ["gachaMain"] = new JsonObject { ["gachaList"] = list } };
		}

		/// <summary>
		/// A draw. Stone gachas (paymentType 2) cost usePrice for gachaCardNum cards, the first draw
		/// firstSalePoint where it has one; friend-point gachas (1) cost usePrice a card, for as many
		/// cards as the points, gachaCardNum and the box's free slots allow. Each card is of a rarity
		/// picked by the gacha's weights, then one of m_card's cards of that rarity; the cards go into
		/// the box while it has room, the rest to the presents.
		/// </summary>
		JsonObject GachaResult(JsonObject user, long gachaId)
		{
			var gacha = Row("m_gacha", "gachaId", gachaId);
			if (gacha == null) {
				return Error(400, "no such gacha");
			}
			var status = Status(user);
			var byStone = (long)gacha["paymentType"] == 2;
			var key = byStone ? "stone" : "friendPoint";
			var first = !UserArray(user, "gachaDrawn").Any(d => (long)d == gachaId);
			var price = first && (long)gacha["firstSalePoint"] > 0 ? (long)gacha["firstSalePoint"] : (long)gacha["usePrice"];
			var num = (long)gacha["gachaCardNum"];
			var free = (long)status["maxCardNum"] - user["userCardList"].AsArray().Count;
			if (!byStone) {
				num = Math.Min(Math.Min(num, (long)status[key] / price), Math.Max(free, 0));
				if (num < 1) {
					return NormalError(400, free < 1 ? "カードの所持数が上限です" : "フレンドポイントが不足しています");
				}
				price *= num;
			}
			if ((long)status[key] < price) {
				return NormalError(STONE_SHORT, "ストーンが不足しています");
			}
			status[key] = (long)status[key] - price;
			if (first) {
				UserArray(user, "gachaDrawn").Add(gachaId);
			}

			var weights = Lots(gachaId)["rarityWeights"].AsObject();
			var cards = Table("m_card").Select(c => c.AsObject()).ToList();
			var got = new JsonArray();
			var added = new JsonArray();
			for (var i = 0; i < num; i++) {
				var roll = Random.Shared.Next(weights.Sum(w => (int)w.Value));
				var rarity = long.Parse(weights.First(w => (roll -= (int)w.Value) < 0).Key);
				var pool = cards.Where(c => (long)c["rarityId"] == rarity).ToList();
				var master = pool[Random.Shared.Next(pool.Count)];
				if (i < free) {
					var card = AddCard(user, master);
					got.Add(card.DeepClone());
					added.Add(card.DeepClone());
				} else {
					AddPresent(user, 1, (long)master["cardId"], 1, (string)gacha["gachaName"]);
					got.Add(NewCard(master, 0));
				}
			}
			return new JsonObject { ["gachaResult"] = new JsonObject {
				["getCardList"] = got,
				["userCardList"] = added,
				["userStatus"] = status.DeepClone() } };
		}

		/// <summary>
		/// The stone packs of m_shop_stone for the device (deviceKind 0 for every device). The age
		/// bracket given is kept; only the last bracket (3, adult) stops the question (checkAge).
		/// </summary>
		JsonObject StoneList(JsonObject user, Dictionary<string, string> form)
		{
			var ageKind = Long(form, "ageKind");
			if (ageKind < 1 || ageKind > 3) {
				return Error(400, "no such age bracket");
			}
			user["ageKind"] = ageKind;
			Status(user)["checkAge"] = ageKind != 3;
			var device = Long(form, "deviceKind");
			var list = new JsonArray();
			foreach (var stone in Table("m_shop_stone").Where(s => (long)s["deviceKind"] == 0 || (long)s["deviceKind"] == device)) {
				list.Add(new JsonObject { ["shopStoneId"] = (long)stone["shopStoneId"] });
			}
			return new JsonObject { ["shopStoneMain"] = new JsonObject { ["shopStoneList"] = list } };
		}

		/// <summary>
		/// A paid purchase: a receipt that the store issued (Store.ProductOf names its product) and that
		/// no user has sent before gives the user the product's stones, while the pack's purchaseLimitNum
		/// (0 for none) allows another; any other receipt is refused.
		/// </summary>
		JsonObject PaymentResult(JsonObject user, Dictionary<string, string> form)
		{
			var receipt = form.GetValueOrDefault("receipt");
			var productId = Store.ProductOf(receipt);
			var stone = Table("m_shop_stone").FirstOrDefault(s => (string)s["productId"] == productId);
			if (stone == null || AnyUserHolds("receipts", r => (string)r["receipt"] == receipt)) {
				return Error(400, "invalid receipt");
			}
			var limit = (long)stone["purchaseLimitNum"];
			if (limit > 0 && UserArray(user, "receipts").Count(r => (string)r["productId"] == productId) >= limit) {
				return NormalError(400, "この商品は購入回数の上限に達しています");
			}
			UserArray(user, "receipts").Add(new JsonObject { ["receipt"] = receipt, ["productId"] = productId });
			var status = Status(user);
			status["stone"] = (long)status["stone"] + (long)stone["saleStoneNum"];
			return new JsonObject { ["verifyReceiptResult"] = new JsonObject { ["userStatus"] = status.DeepClone() } };
		}

		JsonObject RecoveryStamina(JsonObject user)
		{
			RecoverStamina(user);
			var status = Status(user);
			if ((long)status["stamina"] >= MaxStamina(user)) {
				return NormalError(400, "行動力が最大です");
			}
			if ((long)status["stone"] < SHOP_PRICE) {
				return NormalError(STONE_SHORT, "ストーンが不足しています");
			}
			status["stone"] = (long)status["stone"] - SHOP_PRICE;
			status["stamina"] = MaxStamina(user);
			return new JsonObject { ["recoveryStamina"] = new JsonObject { ["userStatus"] = status.DeepClone() } };
		}

		JsonObject CardExtension(JsonObject user)
		{
			var status = Status(user);
			if ((long)status["maxCardNum"] >= (long)status["maxCardExtension"]) {
				return NormalError(400, "所持可能カード枠が最大です");
			}
			if ((long)status["stone"] < SHOP_PRICE) {
				return NormalError(STONE_SHORT, "ストーンが不足しています");
			}
			status["stone"] = (long)status["stone"] - SHOP_PRICE;
			status["maxCardNum"] = (long)status["maxCardNum"] + EXTENSION_SLOTS;
			return new JsonObject { ["cardExtension"] = new JsonObject { ["userStatus"] = status.DeepClone() } };
		}
	}
}
