using UnityEngine;

/// <summary>
/// Popup menu whose buttons are created once, on the first Show.
/// </summary>
public class MenuPanel : MonoBehaviour {

    [SerializeField]
    GameObject menuButtonPrefab;

    [SerializeField]
    GameObject grid;

    [SerializeField]
    UIScrollView scrollView;

    bool initialized;

    bool inReview;


    void Awake() {
        // In review mode, Invitation, SerialCode and Ralbenor buttons are left out.
        inReview = Network.NetworkUtil.GetClient().inReview;
    }

    public void Show() {
        GetComponent<PopUpWindow>().Show();

        if (!initialized) CreateButtons();
    }

    public void Hide() {
        GetComponent<PopUpWindow>().Hide();
    }

    /// <summary>
    /// Panel references must be set after creation, since buttons get their component only after
    /// NGUITools.AddChild.
    /// </summary>
    void CreateButtons() {
        ListButton();

        foreach (Transform child in grid.transform) {
            child.GetComponent<MenuButton>().SetMenuPanel(this);
        }

        grid.GetComponent<UIGrid>().Reposition();
        scrollView.ResetPosition();
        initialized = true;
    }

    /// <summary>
    /// The call order is the order of buttons in the grid.
    /// </summary>
    void ListButton() {
        Information();
        Present();
        Invitation();
        SerialCode();
        Help();
        Inquiry();
        Capture();
        Setting();
        Rule();
        Title();
        Ralbenor();
    }

    void Capture() {
        GameObject g = CreateButton();
        g.AddComponent<CaptureButton>();
        SetSprite(g, "btn_menu_capture");
    }

    void Inquiry() {
        GameObject g = CreateButton();
        g.AddComponent<InquiryButton>();
        SetSprite(g, "btn_menu_contact");
    }

    void Information() {
        GameObject g = CreateButton();
        g.AddComponent<InformationButton>();
        SetSprite(g, "btn_menu_info");
    }

    void Help() {
        GameObject g = CreateButton();
        g.AddComponent<HelpButton>();
        SetSprite(g, "btn_menu_help");
    }

    void Present() {
        GameObject g = CreateButton();
        g.AddComponent<Menu.PresentButton>();
        SetSprite(g, "btn_menu_present");
    }
    
    void Invitation()
    {
        if (inReview) return;

        GameObject g = CreateButton();
        g.AddComponent<InvitationButton>();
        SetSprite(g, "btn_menu_invitation");
    }

    void Setting() {
        GameObject g = CreateButton();
        g.AddComponent<SettingButton>();
        SetSprite(g, "btn_menu_setting");
    }

    void Title() {
        GameObject g = CreateButton();
        g.AddComponent<TitleButton>();
        SetSprite(g, "btn_menu_title");
    }

    void Rule() {
        GameObject g = CreateButton();
        g.AddComponent<RuleButton>();
        SetSprite(g, "btn_menu_rule");
    }

    void SerialCode() {
        if (inReview) return;

        GameObject g = CreateButton();
        g.AddComponent<SerialCodeButton>();
        SetSprite(g, "btn_menu_serial");
    }

    void Ralbenor() {
        if (inReview) return;

        GameObject g = CreateButton();
        g.AddComponent<RalbenorButton>();
        SetSprite(g, "btn_menu_ralbenor");
    }

    GameObject CreateButton() {
        return NGUITools.AddChild(grid, menuButtonPrefab);
    }

    /// <summary>
    /// The MenuButton must have been added by AddComponent before this is called.
    /// </summary>
    void SetSprite(GameObject g, string name) {
        g.GetComponent<MenuButton>().SetButtonSprite(name);
    }
}
