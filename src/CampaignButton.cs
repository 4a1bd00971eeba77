/*
 * Shows one campaign's title and due date. When clicked, it asks the SerialCodeController given to
 * SetController to open the input window for the id set by SetId.
 */
using UnityEngine;

public class CampaignButton : MonoBehaviour
{
    [SerializeField] UILabel titleLabel;
    [SerializeField] UILabel dueDateLabel;

    SerialCodeController controller;
    int campaignId;

    public void SetController(SerialCodeController controller)
    {
        this.controller = controller;
    }

    public void SetTitle(string title)
    {
        titleLabel.text = title;
    }

    public void SetDueDate(string dueDate)
    {
        dueDateLabel.text = dueDate;
    }

    public void SetId(int id)
    {
        this.campaignId = id;
    }

    void OnClick()
    {
        controller.ShowInputWindow(campaignId);
    } 
}
