/*
 * When "Yes" is pressed, hides this window and asks the enclosing OverlayPanel to move to the
 * stage scene.
 */
using UnityEngine;

namespace Puzzle {
public class ExitConfirmWindow : ConfirmWindow {
    // 「はい」を押したイベント
    public override void Execute()
    {
        Hide();

        var overlay = GetComponentInParent<OverlayPanel>();
        overlay.MoveToStageScene();
    }
}

}
