/*
 * Hosts the main page and switches between its submenus, one per PageStatus, whose prefabs are
 * loaded on first use and kept in a cache. Each switch blocks touches briefly, sets the
 * background, hides the current submenu, picks the new one, updates the footer and header, and
 * shows it. Start waits for InstantLogin, opens the page held in PlayerStatus.pageStatus and only
 * then sets initialized. Menu buttons either call the MoveToX methods, which forward to the
 * current submenu, or set the static autoMove flag together with PlayerStatus.pageStatus so that
 * the next MoveToSubmenu goes to that stored page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainPageController : MonoBehaviour {

    /// <summary>
    /// Becomes true only after Start has opened the first page.
    /// </summary>
    public bool initialized { get; private set; }

    [SerializeField] GameObject singleBackground;

    [SerializeField]
    GameObject uiRoot;

    [SerializeField]
    TweenAlpha alphaTween;

    /// <summary>
    /// Holds one SubMenuController per page, so each prefab is instantiated once and reused on
    /// later visits.
    /// </summary>
    Dictionary<PageStatus, SubMenuController> menus;

    /// <summary>
    /// The submenu currently shown; it is null until the first SetSubMenu, and the MoveToX
    /// forwarders use it without a null check.
    /// </summary>
    SubMenuController submenu;

    [SerializeField]
    FooterButtonController footerController;

    [SerializeField]
    GameObject touchBlocker;

    [SerializeField]
    HeaderController headerController;

    [SerializeField] Texture cardBackground;

    [SerializeField] Texture gachaBackground;

    [SerializeField] Texture friendBackground;

    [SerializeField] Texture mainBackground;

    void Awake()
    {
        // The background is cleared, so nothing shows until MoveToSubmenu sets a texture.
        singleBackground.GetComponent<UITexture>().mainTexture = null; 
        menus = new Dictionary<PageStatus, SubMenuController>();
        SingletonMonoBehaviour<AudioManager>.Instance.PlayBgm("battle1");
        initialized = false;
    }

    // Use this for initialization
    IEnumerator Start()
    {
        // When tutorialId is 3, the first page is forced to Card instead of the stored page.
        if (PlayerStatus.tutorialId == 3)
        {
            PlayerStatus.pageStatus = PageStatus.Card;
        }

        // The first page is built only after login finishes; as shown, InstantLogin ends at once.
        yield return StartCoroutine(InstantLogin());
        MoveToSubmenu(PlayerStatus.pageStatus);
        initialized = true;
    }

    /// <summary>
    /// A one-shot request: it is set by buttons before they close an additive window, and read and
    /// cleared by MoveToSubmenu.
    /// </summary>
    public static bool autoMove;

    public void MoveToSubmenu(PageStatus page)
    {
        // The pending page overrides the argument; for example, after RuleButton sets the flag
        // with Rule stored, MoveToSubmenu(PageStatus.Menu) opens Rule and clears the flag.
        if (autoMove)
        {
            page = PlayerStatus.pageStatus;
            autoMove = false;
        }

        // Touches are blocked for 0.5 seconds while the pages swap.
        UseTouchBlocker(0.5f);
        SetBackground(page);
        // Hide must run before SetSubMenu, because SetSubMenu replaces submenu and Hide would
        // otherwise act on the new page.
        Hide();
        SetSubMenu(page);
        footerController.changeButtonState(page);
        headerController.SetPageTitle(page);
        Show();
    }

    void SetSubMenu(PageStatus page)
    {
        GameObject prefab;

        // The page is stored first, so PlayerStatus.pageStatus holds the requested page even if
        // the prefab is missing and the method returns early.
        PlayerStatus.pageStatus = page;

        switch (page)
        {
            case PageStatus.Menu:
                prefab = Resources.Load<GameObject>("Prefabs/Menu/MenuPrefab");
                break;
            case PageStatus.StageSelect:
                prefab = Resources.Load<GameObject>("Prefabs/Menu/MIssionSelectPrefab");
                break;
            case PageStatus.Card:
                prefab = Resources.Load<GameObject>("Prefabs/Menu/CardPagePrefab");
                break;
            case PageStatus.Shop:
                prefab = Resources.Load<GameObject>("Prefabs/Menu/ShopPrefab");
                break;
            case PageStatus.Gacha:
                prefab = Resources.Load<GameObject>("Prefabs/Menu/GachaPrefab");
                break;
            case PageStatus.Friend:
                prefab = Resources.Load<GameObject>("Prefabs/Menu/FriendPrefab");
                break;
            case PageStatus.Present:
                prefab = Resources.Load<GameObject>("Prefabs/Menu/PresentPrefab");
                break;
            case PageStatus.Capture:
                prefab = Resources.Load<GameObject>("Prefabs/Menu/CapturePrefab");
                break;
            case PageStatus.Setting:
                prefab = Resources.Load<GameObject>("Prefabs/Menu/SettingPrefab");
                break;
            case PageStatus.Rule:
                prefab = Resources.Load<GameObject>("Prefabs/Menu/RulePrefab");
                break;
            case PageStatus.SerialCode:
                prefab = Resources.Load<GameObject>("Prefabs/Menu/SerialCodePrefab");
                break;
            case PageStatus.Ralbenor: 
                prefab = Resources.Load<GameObject>("Prefabs/Menu/RalbenorPrefab");
                break;
            // Pages without a case get the Menu prefab, but it is cached under their own key, so
            // each such page gets a separate instance.
            default:
                prefab = Resources.Load<GameObject>("Prefabs/Menu/MenuPrefab");
                break;
        }

        // With no prefab, submenu stays on the previous page, and MoveToSubmenu then shows that
        // page again.
        if (prefab == null)
            return;

        if (menus.ContainsKey(page) == false)
        {
            GameObject menu = NGUITools.AddChild(uiRoot, prefab);
            menu.transform.parent = uiRoot.transform;
            SubMenuController controller = menu.GetComponentInChildren<SubMenuController>();
            // Init gives the new submenu a reference back to this controller.
            controller.Init(this);
            menus[page] = controller;
        }

        submenu = menus[page];
    }

    void Show()
    {
        // Before the first page is chosen there is nothing to show or hide.
        if (submenu == null)
        {
            return;
        }

        submenu.Show();
    }

    void Hide()
    {
        if (submenu == null)
        {
            return;
        }

        submenu.Hide();
    }

    /// <summary>
    /// Swaps the background with a fade; a null texture keeps the current image but still replays
    /// the fade.
    /// </summary>
    public void SetBackgroundTexture(Texture tex)
    {
        if (tex != null)
        {
            singleBackground.GetComponent<UITexture>().mainTexture = tex;
        }
        
        // Rewinding before playing makes the fade start from its beginning on every call, even if
        // an earlier fade is unfinished.
        alphaTween.ResetToBeginning();

        alphaTween.PlayForward();
    }

    /// <summary>
    /// Present, Capture, Setting, Rule, SerialCode and Ralbenor fall to the default and use the
    /// main background.
    /// </summary>
    void SetBackground(PageStatus status)
    {
        Texture tex;

        // Only Card, Gacha and Friend have their own textures.
        switch (status)
        {
            case PageStatus.Menu:
                tex = mainBackground;
                break;
            case PageStatus.StageSelect:
                tex = mainBackground;
                break;
            case PageStatus.Card:
                tex = cardBackground;
                break;
            case PageStatus.Shop:
                tex = mainBackground;
                break;
            case PageStatus.Gacha:
                tex = gachaBackground;
                break;
            case PageStatus.Friend:
                tex = friendBackground;
                break;
            default:
                tex = mainBackground;
                break;
        }

        // Unlike SetBackgroundTexture, this sets the texture without the fade.
        singleBackground.GetComponent<UITexture>().mainTexture = tex;
    }

    public void MoveToMenu()
    {
        // The background is cleared before the submenu handles the move.
        singleBackground.GetComponent<UITexture>().mainTexture = null; 
        submenu.MoveToMenu();
    }

    /// <summary>
    /// These MoveToX methods only forward to the current submenu; what each page does with the call
    /// is up to its SubMenuController.
    /// </summary>
    public void MoveToStageSelect()
    {
        submenu.MoveToStageSelect();
    }

    public void MoveToCardMenu()
    {
        submenu.MoveToCardMenu();
    }

    public void MoveToShop()
    {
        submenu.MoveToShop();
    }

    public void MoveToGacha()
    {
        submenu.MoveToGacha();
    }

    public void MoveToFriend()
    {
        submenu.MoveToFriend();
    }

    public void MoveToPresent()
    {
        submenu.MoveToPresent();
    }

    public void MoveToCapture()
    {
        submenu.MoveToCapture();
    }

    public void MoveToSetting()
    {
        submenu.MoveToSetting();
    }

    public void MoveToRule()
    {
        submenu.MoveToRule();
    }

    public void MoveToSerialCode()
    {
        submenu.MoveToSerialCode();
    }

    public void MoveToRalbenor()
    {
        submenu.MoveToRalbenor();
    }

    /// <summary>
    /// Each call schedules its own release, so overlapping calls end early; for example, a
    /// 0.5-second call followed by another 0.3 seconds later releases the blocker at 0.5 seconds,
    /// not 0.8.
    /// </summary>
    public void UseTouchBlocker(float time)
    {
        touchBlocker.SetActive(true);
        Invoke("InactiveTouchBlocker", time);
    }

    void InactiveTouchBlocker()
    {
        touchBlocker.SetActive(false);
    }

    /// <summary>
    /// Ends immediately, so Start continues straight to building the page.
    /// </summary>
    IEnumerator InstantLogin()
    {
        yield break;
    }
}
