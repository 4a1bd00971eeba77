/*
 * Shows a price on an NGUI label and toggles the label's GameObject.
 */
using UnityEngine;

public class GoldLabel : MonoBehaviour {

    [SerializeField]
    private UILabel priceLabel;

    public void Show(int price) {
        SetPrice(price);
        Show();
    }

    public void SetPrice(int price) {
        // The price is written without separators followed by G, so 1500 becomes "1500G".
        priceLabel.text = string.Format("{0}G", price);
    }

    public void Show() {
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

}
