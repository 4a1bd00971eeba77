/*
 * Confirmation popup shown before a draw. Show remembers the GachaKind, opens the PopUpWindow and
 * fills the title, held points, description, price and button art from the master gacha entry for
 * that kind (ids 1 to 4). Stone draws also count how many draws the stones allow; with none, the
 * window shows a shortage message and the shop button, and disables the draw button. GachaButton
 * passes the remembered kind to GachaEffectController and starts the request through
 * CastGachaController.
 */
using UnityEngine;
using Response;

namespace Gacha
{
    public class ConfirmWindow : MonoBehaviour
    {
        [SerializeField]
        private CastGachaController castController;

        [SerializeField]
        private UISprite titleSprite;

        [SerializeField]
        private UILabel havePointLabel;

        [SerializeField]
        private UILabel explainLabel;

        [SerializeField]
        private UILabel usePointLabel;

        [SerializeField]
        private UIButton gachaButton;

        [SerializeField]
        private UISprite buttonSprite;

        [SerializeField]
        private UISprite itemSprite;

        [SerializeField]
        private GameObject shopButton;

        private GachaKind kind;

        public void Show(GachaKind gachaKind, Response.Gacha gacha)
        {
            kind = gachaKind;
            GetComponent<PopUpWindow>().Show();
            InitWindow(gachaKind);
        }

        public void Hide()
        {
            GetComponent<PopUpWindow>().Hide();
        }

        public void GachaButton()
        {
            GachaEffectController.gachaKind = kind;
            // The enum's integer value is sent as the gacha id; CastGachaController treats 1 and 2
            // as the single and multi stone draws.
            castController.Gacha((int) kind);
        }

        /// <summary>
        /// Init this window depend on gacha kind.
        /// </summary>
        /// <param name="gachaKind"> gacha kind </param>
        private void InitWindow(GachaKind gachaKind)
        {
            switch (gachaKind)
            {
                case GachaKind.SingleEvaStone:
                    SingleStoneGacha();
                    break;

                case GachaKind.MultiEvaStone:
                    MultiStoneGacha();
                    break;

                case GachaKind.SingleFriend:
                    SingleFriendGacha();
                    break;

                case GachaKind.MultiFriend:
                    MultiFriendGacha();
                    break;

                // Any other kind leaves the labels and sprites from the previous Show.
                default:
                    break;
            }
        }

        private void SingleStoneGacha()
        {
            SetStoneGachaLayout();
            int have = PlayerStatus.stone;
            // Counts draws as stones divided by 25, truncated, e.g. 60 stones show 2;
            // CheckRestCastNum gets the same quotient so the button matches the count.
            havePointLabel.text = string.Format("{0}個　[あと{1}回ガチャ可能]", have, have / 25);
            Master.Gacha single = JsonDataCollection<Master.Gacha>.Find(1L);
            explainLabel.text = single.description;
            usePointLabel.text = string.Format("エヴァストーン {0}個", single.usePrice);
            buttonSprite.spriteName = "gachaKakunin_btn_premium1";
            CheckRestCastNum(have / 25);
        }

        private void MultiStoneGacha()
        {
            SetStoneGachaLayout();

            bool isFirst = GachaPageController.isFirstMultiEvaStoneGacha;

            int have = PlayerStatus.stone;
            int canCast = 0;
            // On the first multi draw, one draw is counted once 125 stones are held and the rest
            // buys more at 250 each, e.g. 400 gives 1 + 275/250 = 2; below 125, division truncates
            // toward zero, e.g. 100 gives 0 + (-25)/250 = 0.
            if (isFirst)
            {
                if (have >= 125)
                {
                    canCast += 1;
                }
                canCast += (have - 125) / 250;
            }
            else
            {
                canCast = have / 250;
            }

            havePointLabel.text = string.Format("{0}個　[あと{1}回ガチャ可能]", have, canCast);
            Master.Gacha multi = JsonDataCollection<Master.Gacha>.Find(2L);
            explainLabel.text = multi.description;
            // firstSalePoint is shown only while the first-draw flag is set, matching the count
            // above.
            long price = GachaPageController.isFirstMultiEvaStoneGacha ? multi.firstSalePoint : multi.usePrice;
            usePointLabel.text = string.Format("エヴァストーン {0}個", price);
            buttonSprite.spriteName = "gachaKakunin_btn_premium11";
            CheckRestCastNum(canCast);
        }

        private void CheckRestCastNum(int n)
        {
            // Any count below 1 blocks the draw and offers the shop; the shortage text replaces
            // the price set just before.
            if (n < 1)
            {
                usePointLabel.text = "エヴァストーンが不足しています";
                shopButton.SetActive(true);
                gachaButton.isEnabled = false;
            }
            else
            {
                shopButton.SetActive(false);
                gachaButton.isEnabled = true;
            }
        }

        private void SetStoneGachaLayout()
        {
            titleSprite.spriteName = "index_PremiumGacha";
            gachaButton.normalSprite = "gachaKakunin_btn_premium_on";
            gachaButton.pressedSprite = "gachaKakunin_btn_premium_tap";
            itemSprite.spriteName = "gacha_text_syoji";
        }

        private void SingleFriendGacha()
        {
            // Friend draws are not checked against a count here, so the shop button is hidden and
            // the draw button enabled, undoing anything a stone draw left.
            shopButton.SetActive(false);
            gachaButton.isEnabled = true;
            shopButton.SetActive(false);
            SetFriendGachaLayout();
            Master.Gacha single = JsonDataCollection<Master.Gacha>.Find(3L);
            explainLabel.text = single.description;
            usePointLabel.text = string.Format("フレンドポイント {0}FP", single.usePrice);
            buttonSprite.spriteName = "gacha_btn_friend1";
        }

        private void MultiFriendGacha()
        {
            shopButton.SetActive(false);
            gachaButton.isEnabled = true;
            shopButton.SetActive(false);
            SetFriendGachaLayout();
            int have = PlayerStatus.friendPoint;
            // Draw count is friend points divided by 200, capped at 10 and at free card slots;
            // e.g. 900 points with 2 free slots give min(4, 10, 2) = 2, so the price is twice
            // usePrice and the sprite is gacha_btn_friend2.
            int castNum = have / 200;
            int rest = PlayerStatus.maxCardNum - PlayerStatus.cardList.Count;
            castNum = Mathf.Min(castNum, 10);
            castNum = Mathf.Min(castNum, rest);
            SetFriendGachaLayout();
            Master.Gacha multi = JsonDataCollection<Master.Gacha>.Find(4L);
            explainLabel.text = multi.description;
            usePointLabel.text = string.Format("フレンドポイント {0}FP", multi.usePrice * castNum);
            buttonSprite.spriteName = string.Format("gacha_btn_friend{0}", castNum);
        }

        private void SetFriendGachaLayout()
        {
            titleSprite.spriteName = "index_FriendGacha";
            int have = PlayerStatus.friendPoint;
            // This remaining-draw count is points divided by 200 with no cap, so it can differ
            // from the capped count MultiFriendGacha uses for the price.
            havePointLabel.text = string.Format(" {0}FP [あと{1}回ガチャ可能]", have, have / 200);
            gachaButton.normalSprite = "gachaKakunin_btn_friend_on";
            gachaButton.pressedSprite = "gachaKakunin_btn_friend_tap";
            itemSprite.spriteName = "gacha_text_friendPoint";
        }

        public void MoveToShop()
        {
            Hide();
            MainPageController mainPage = FindObjectOfType<MainPageController>();
            // shopページを開いたときに、エヴァストーン購入ページを自動表示させるため
            ShopController.autoOpenWindow = ShopWindow.BuyStone;
            mainPage.MoveToShop();
        }
    }
}
