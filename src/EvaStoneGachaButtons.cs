/*
 * Popup panel for stone draws: Show activates it, writes the stone count with a 個 suffix and sets
 * the button art through the EvaStoneGacha component on the same object. Each button hides the
 * popup window before handing the draw to GachaPageController.
 */
using UnityEngine;

public class EvaStoneGachaButtons : MonoBehaviour
{
    [SerializeField]
    private UILabel stoneNum;

    [SerializeField]
    private PopUpWindow window;

    [SerializeField]
    private GachaPageController pageController;

    public void Show()
    {
        gameObject.SetActive(true);
        stoneNum.text = PlayerStatus.stone + "個";
        GetComponent<EvaStoneGacha>().InitButton();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SingleEvaStoneGachaButton()
    {
        window.Hide();
        pageController.SingleEvaStoneGachaButton();
    }

    public void MultiEvaStoneGachaButton()
    {
        window.Hide();
        pageController.MultiEvaStoneGachaButton();
    }
}
