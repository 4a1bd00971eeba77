/*
 * Shows a level popup while the object is pressed and hides it on release, refreshing it from
 * PlayerStatus.exp on each press.
 */
using UnityEngine;

/// <summary>
/// レベル詳細を押すと、レベル詳細を表示・非表示するクラスだよ
/// </summary>
public class LevelDetail : MonoBehaviour
{
    [SerializeField]
    private GameObject levelDetail;
    [SerializeField]
    private UILabel level;
    [SerializeField]
    private UISprite gauge;
    [SerializeField]
    private UILabel levelRate;

    private void OnPress(bool isDown)
    {
        if (isDown)
        {
            UpdateLevelDetail();
            levelDetail.SetActive(true);
        }
        else
        {
            levelDetail.SetActive(false);
        }
    }

    private void UpdateLevelDetail()
    {
        Master.UserLevel userLevel = Master.UserLevel.GetLevelFromAccumulateExp(PlayerStatus.exp);
        level.text = string.Format("Lv{0}", userLevel.level);
        // Example: exp 250, at a level that starts at 200 with necessaryExp 100, gives EXP 50/100
        // and a half-filled gauge. InverseLerp clamps the result to 0..1.
        int currentExp = PlayerStatus.exp - (int)userLevel.accumulateExp;
        levelRate.text = string.Format("EXP {0}/{1}", currentExp, userLevel.necessaryExp); 
        gauge.fillAmount = Mathf.InverseLerp(0, userLevel.necessaryExp, currentExp);
    }

}
