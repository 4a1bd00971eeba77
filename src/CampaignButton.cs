using UnityEngine;

public class CampaignButton : MonoBehaviour
{
    [SerializeField] UILabel titleLabel;
    [SerializeField] UILabel dueDateLabel;

    SerialCodeController controller;
    int campaignId;

    public void SetController(SerialCodeController c)
    {
        controller = c;
    }

    public void SetTitle(string t)
    {
        titleLabel.text = t;
    }

    public void SetDueDate(string d)
    {
        dueDateLabel.text = d;
    }

    public void SetId(int id)
    {
        this.campaignId = id;
    }

    void OnClick()
    {
        // SetController and SetId must be called before a click, otherwise the call fails or shows
        // campaign 0.
        controller.ShowInputWindow(campaignId);
    } 
}
