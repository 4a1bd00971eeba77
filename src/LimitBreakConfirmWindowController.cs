/*
 * Fills the limit-break confirmation popup for three phases: base chosen, material chosen, and
 * result shown. The execute button is enabled only in the material phase, and the cost shown comes
 * from the LimitBreakController found in Awake.
 */
using UnityEngine;

public class LimitBreakConfirmWindowController : MonoBehaviour {
  private const int MAX_LIMIT_BREAK_NUM = 3;

  [SerializeField] private CardDetailSprite baseCardDetail;
  [SerializeField] private CardDetailSprite materialCardDetail;
  [SerializeField] private GameObject noMaterialIcon;
  [SerializeField] private UISprite baseCardIndex;
  [SerializeField] private UILabel restLimitBreakNum;
  [SerializeField] private GoldLabel goldLabel;
  [SerializeField] private UIButton executeLimitbreakButton;

  private  LimitBreakController controller;

  void Awake (){
    controller = Object.FindObjectOfType<LimitBreakController>();
  }

  public void InitForSelectBase (Card baseCard) {
    baseCardDetail.Init(baseCard);
    this.executeLimitbreakButton.isEnabled = false;
    this.materialCardDetail.gameObject.SetActive(false);
    this.noMaterialIcon.SetActive(true);
    this.baseCardIndex.spriteName = "index_LimitBreak_BaceCard";
    CalcRestLimitBreakNum(baseCard);
    CalcUseMoney ();
  }

  public void InitForSelectMaterial(Card materialCard) {
    // Base details and cost from InitForSelectBase stay as they are; only the material side
    // changes.
    this.materialCardDetail.gameObject.SetActive(true);
    this.materialCardDetail.Init(materialCard);
    this.noMaterialIcon.SetActive(false);
    this.executeLimitbreakButton.isEnabled = true;
    this.baseCardIndex.spriteName = "index_LimitBreak_BaceCard";
  }

  public void InitForShowResult(Card baseCard) {
    baseCardDetail.Init(baseCard);
    this.materialCardDetail.gameObject.SetActive(false);
    this.noMaterialIcon.SetActive(true);
    this.executeLimitbreakButton.isEnabled = false;
    this.baseCardIndex.spriteName = "index_LimitBreak_Fix";
    CalcRestLimitBreakNum(baseCard);
    CalcUseMoney ();
    goldLabel.Hide();
  }

  private void CalcRestLimitBreakNum (Card card) {
    // Remaining breaks are 3 - rank + 1: rank 1 shows 残3, rank 3 shows 残1.
    this.restLimitBreakNum.text = string.Format("残{0}", MAX_LIMIT_BREAK_NUM - card.rank + 1);
  }

  private void CalcUseMoney () {
    // Reads the controller's baseCard rank, so a base must be chosen before this runs.
    this.goldLabel.Show(controller.CalcUseMoney());
  }
}
