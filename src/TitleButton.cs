/*
 * Leaves the main page by loading the scene named "title".
 */
using UnityEngine;

public class TitleButton : MenuButton {

    public override void OnClick()
    {
        Application.LoadLevel("title");
    }
}
