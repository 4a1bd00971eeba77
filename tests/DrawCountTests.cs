/*
 * Checks the gacha confirm window's draw count, price line and buttons at stone counts around each
 * price, with a single draw at 25 stones and a multi draw at 250, or at 125 for the first one
 * while that offer holds.
 */
using UnityEngine;
using Xunit;

namespace GameTests
{
	/// <summary>The draws that the confirm window offers for the stones and the first-draw offer.</summary>
	public class DrawCountTests
	{
		readonly GameObject window = new GameObject("confirmWindow");
		readonly Gacha.ConfirmWindow confirm;

		public DrawCountTests()
		{
			Master.Gacha.Load(MasterRows.Table(Gacha(1, 25, 0), Gacha(2, 250, 125)));
			window.AddComponent<PopUpWindow>();
			confirm = window.AddComponent<Gacha.ConfirmWindow>();
		}

		static string Gacha(long gachaId, long usePrice, long firstSalePoint)
		{
			return "{\"gachaId\":" + gachaId + ",\"description\":\"d\",\"usePrice\":" + usePrice + ",\"firstSalePoint\":" + firstSalePoint + "}";
		}

		static string Label(GameObject go, string child)
		{
			return go.transform.Find(child).GetComponent<UILabel>().text;
		}

		[Fact]
		public void StoneDrawsCountTwentyFiveAndTwoHundredFiftyStonesAndTheFirstMultiAtOneHundredTwentyFive()
		{
			// With the offer, 374 stones pay 125 once and leave 249, under 250, so one draw, while
			// 375 leave exactly 250, so two; without the offer 499 make one, and a single draw at
			// 60 gives two.
			foreach (var (kind, stone, first, count, price) in new[] {
				(GachaKind.SingleEvaStone, 24, false, 0, ""),
				(GachaKind.SingleEvaStone, 60, true, 2, "エヴァストーン 25個"),
				(GachaKind.MultiEvaStone, 124, true, 0, ""),
				(GachaKind.MultiEvaStone, 374, true, 1, "エヴァストーン 125個"),
				(GachaKind.MultiEvaStone, 375, true, 2, "エヴァストーン 125個"),
				(GachaKind.MultiEvaStone, 249, false, 0, ""),
				(GachaKind.MultiEvaStone, 499, false, 1, "エヴァストーン 250個") }) {
				PlayerStatus.stone = stone;
				GachaPageController.isFirstMultiEvaStoneGacha = first;
				confirm.Show(kind, null);
				Assert.Equal(stone + "個　[あと" + count + "回ガチャ可能]", Label(window, "havePointLabel"));
				Assert.Equal(count > 0 ? price : "エヴァストーンが不足しています", Label(window, "usePointLabel"));
				Assert.Equal(count > 0, window.transform.Find("gachaButton").GetComponent<UIButton>().isEnabled);
				// The shop button shows only when no draw is possible.
				Assert.Equal(count == 0, window.transform.Find("shopButton").gameObject.activeSelf);
			}
		}
	}
}
