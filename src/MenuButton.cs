/*
 * Base class for entries in the menu panel: it holds the panel that created it, detects an open
 * additive window by its BackButton, and closes that window by running the button's click
 * handlers.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour
{
    /// <summary>
    /// Set by MenuPanel after the button is created; it stays null until then.
    /// </summary>
    protected MenuPanel menuPanel;

    public virtual void OnClick()
    {
    }

    public void SetMenuPanel(MenuPanel panel)
    {
        menuPanel = panel;
    }

    /// <summary>
    /// GameObject.Find matches only active objects, so a hidden BackButton counts as absent.
    /// </summary>
    protected bool IsBackButton()
    {
        return GameObject.Find("BackButton") != null;
    }

    public static void CloseAdditiveWindow()
    {
        GameObject backButton = GameObject.Find("BackButton");

        if (backButton != null)
        {
            // The BackButton's onClick delegates run as if it had been pressed.
            EventDelegate.Execute(backButton.GetComponent<UIButton>().onClick);
        }
    }

    public void SetButtonSprite(string name)
    {
        // 子オブジェクトにあるスプライトを取り出して、名前を変更する 
        transform.GetChild(0).GetComponent<UISprite>().spriteName = name;
    }


    protected static GameObject RootObject()
    {
        GameObject root = GameObject.Find("NGUIRoot");

        if (root == null)
        {
            // チュートリアル直後はNGUIRootがないので、特殊処理で
            // UI Rootを探して、NGUI Root相当の動作をさせる
            root = FindObjectOfType<UIRoot>().gameObject;
        }

        return root;
    }
}
