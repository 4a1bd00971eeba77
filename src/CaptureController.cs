/*
 * Capture submenu: Show points the inherited page field at the capture page before calling
 * ActivePage, and OpenUrl opens links.
 */
using UnityEngine;

public class CaptureController : SubMenuController {

  [SerializeField]
  private GameObject capturePage;

  public override void Show () {
    page = capturePage;
    ActivePage();

  }

  public override void Hide () {
    InactivePage();
  }

  public void OpenUrl (string url) {
    Application.OpenURL(url);
  }


}
