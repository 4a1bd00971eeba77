/*
 * Updates the friend-point gacha buttons. The single button needs 200 FP, and the multi button
 * shows how many 200 FP draws are possible.
 */
using UnityEngine;

public class MultiFriendGachaButton : MonoBehaviour
{
    [SerializeField]
    private UIButton uiButton = null;

    [SerializeField]
    private UISprite castNumSprite = null;

    [SerializeField]
    private UILabel useFriendPointLabel = null;

    [SerializeField]
    private UIButton singleFriendGachaButton = null;

    public void UpdateButton(int friendPoint)
    {
        UpdateSingleGachaButton(friendPoint);

        // ガチャ回数
        var drawCount = friendPoint / 200;

        // カード所持の余裕
        var remainingNum = PlayerStatus.maxCardNum - PlayerStatus.cardList.Count;

        // Capped at 10 draws and at the free card slots. For example, 1300 FP gives 6 draws, and
        // with 4 free slots that becomes 4, shown as 800FP.
        drawCount = Mathf.Min(drawCount, 10);
        drawCount = Mathf.Min(drawCount, remainingNum);

        // One draw or none disables the multi button.
        if (drawCount > 1) {
            ApplyCastNumToMultiFriendGachaButton(drawCount);
            castNumSprite.alpha = 1f;
            useFriendPointLabel.alpha = 1f;
            uiButton.isEnabled = true;
        } else {
            // 表示上は 1 を 2 にする
            ApplyCastNumToMultiFriendGachaButton(2);
            castNumSprite.alpha = 0.5f;
            useFriendPointLabel.alpha = 0.5f;
            uiButton.isEnabled = false;
        }
    }

    private void ApplyCastNumToMultiFriendGachaButton(int castNum)
    {
        castNumSprite.spriteName = string.Format("gacha_btn_friend{0}", castNum);
        useFriendPointLabel.text = string.Format("{0}FP 消費", castNum * 200);
    }

    private void UpdateSingleGachaButton(int friendPoint)
    {
        singleFriendGachaButton.isEnabled = friendPoint >= 200;
    }
}
