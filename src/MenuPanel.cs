/*
 * Builds the pop-up menu's buttons on its first Show and reuses them on every later Show. Each
 * button comes from one shared prefab placed in the grid, gets its behaviour from an added
 * MenuButton subclass, and gets its sprite by name. All grid children then receive this panel so
 * their OnClick can hide it, after which the grid and scroll view are laid out again.
 */
using UnityEngine;

public class MenuPanel : MonoBehaviour {

    [SerializeField]
    GameObject menuButtonPrefab;

    [SerializeField]
    GameObject grid;

    [SerializeField]
    UIScrollView scrollView;

    /// <summary>
    /// Set once CreateButtons has run, so the buttons are built only once per panel.
    /// </summary>
    bool initialized;

    bool inReview;


    /// <summary>
    /// The review flag is read once, when the panel wakes, and is not read again.
    /// </summary>
    void Awake() {
        // In review mode, Invitation, SerialCode and Ralbenor buttons are left out.
        inReview = Network.NetworkUtil.GetClient().inReview;
    }

    public void Show() {
        GetComponent<PopUpWindow>().Show();

        // The window opens before the buttons are created, so the first Show builds them while the
        // window is already visible.
        if (!initialized) CreateButtons();
    }

    public void Hide() {
        GetComponent<PopUpWindow>().Hide();
    }

    void CreateButtons() {
        ListButton();

        // This expects every child of the grid to carry a MenuButton.
        foreach (Transform child in grid.transform) {
            child.GetComponent<MenuButton>().SetMenuPanel(this);
        }

        grid.GetComponent<UIGrid>().Reposition();
        scrollView.ResetPosition();
        initialized = true;
    }

    /// <summary>
    /// The call order is the order in which the buttons are added to the grid.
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
        GameObject button = CreateButton();
        button.AddComponent<CaptureButton>();
        SetSprite(button, "btn_menu_capture");
    }

    void Inquiry() {
        GameObject button = CreateButton();
        button.AddComponent<InquiryButton>();
        SetSprite(button, "btn_menu_contact");
    }

    void Information() {
        GameObject button = CreateButton();
        button.AddComponent<InformationButton>();
        SetSprite(button, "btn_menu_info");
    }

    void Help() {
        GameObject button = CreateButton();
        button.AddComponent<HelpButton>();
        SetSprite(button, "btn_menu_help");
    }

    void Present() {
        GameObject button = CreateButton();
        button.AddComponent<Menu.PresentButton>();
        SetSprite(button, "btn_menu_present");
    }
    
    void Invitation()
    {
        // In review mode this entry is skipped entirely.
        if (inReview) return;

        GameObject button = CreateButton();
        button.AddComponent<InvitationButton>();
        SetSprite(button, "btn_menu_invitation");
    }

    void Setting() {
        GameObject button = CreateButton();
        button.AddComponent<SettingButton>();
        SetSprite(button, "btn_menu_setting");
    }

    void Title() {
        GameObject button = CreateButton();
        button.AddComponent<TitleButton>();
        SetSprite(button, "btn_menu_title");
    }

    void Rule() {
        GameObject button = CreateButton();
        button.AddComponent<RuleButton>();
        SetSprite(button, "btn_menu_rule");
    }

    void SerialCode() {
        if (inReview) return;

        GameObject button = CreateButton();
        button.AddComponent<SerialCodeButton>();
        SetSprite(button, "btn_menu_serial");
    }

    void Ralbenor() {
        if (inReview) return;

        GameObject button = CreateButton();
        button.AddComponent<RalbenorButton>();
        SetSprite(button, "btn_menu_ralbenor");
    }

    /// <summary>
    /// Every entry starts from the same prefab; its behaviour comes from the component added
    /// afterwards.
    /// </summary>
    GameObject CreateButton() {
        return NGUITools.AddChild(grid, menuButtonPrefab);
    }

    /// <summary>
    /// SetButtonSprite renames the sprite on the button's first child, so the prefab must keep a
    /// UISprite there.
    /// </summary>
    void SetSprite(GameObject button, string name) {
        button.GetComponent<MenuButton>().SetButtonSprite(name);
    }
}
