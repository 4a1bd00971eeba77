/*
 * Runs a message window with a character texture and a text label. The root starts hidden. Open
 * activates the root and plays the window tween. Close only reverses the tween, and Hide
 * deactivates the root only when the window is not open. StartMessage runs the whole sequence in
 * order: open, wait 0.4 seconds, show the text, wait 1.2 seconds, then hide the text and close.
 */
using UnityEngine;
using System.Collections;

namespace Puzzle {
    public class MessageWindow : MonoBehaviour {
        [SerializeField]
        private UITexture character;

        [SerializeField]
        private UILabel label;

        [SerializeField]
        private GameObject root;

        [SerializeField]
        private UITweener windowTween;

        [SerializeField]
        private UITweener messageTween;

        private bool opened;

        void Awake() {
            root.SetActive(false);
            opened = false;
        }

        [ContextMenu("Open")]
        public void Open() {
            opened = true;
            root.SetActive(true);
            windowTween.PlayForward();
        }

        [ContextMenu("Close")]
        public void Close() {
            opened = false;
            windowTween.PlayReverse();
        }

        /// <summary>
        /// The id is appended to a fixed path under Textures/Window, so id 2 loads the file ending
        /// in 2. Resources.Load returns null when no such texture exists.
        /// </summary>
        public void SetTextureId(int id) {
            character.mainTexture = Resources.Load<Texture>(string.Format("Textures/Window/Tutorial_misato{0}", id));
        }

        public void SetCharacter(int id) {
            Debug.LogError("This method is not implemented.");
        }

        public void SetText(string text) {
            label.text = text;
        }

        public void OpenMessage() {
            messageTween.PlayForward();
        }

        public void CloseMessage() {
            messageTween.PlayReverse();
        }

        public IEnumerator StartMessage() {
            Open();
            yield return new WaitForSeconds(0.4f);

            OpenMessage();
            yield return new WaitForSeconds(1.2f);

            CloseMessage();
            Close();
        }

        /// <summary>
        /// The opened check keeps a window that has been reopened from being deactivated. The root
        /// is switched off only after Close has run.
        /// </summary>
        public void Hide() {
            if (!opened) {
                root.SetActive(false);
            }
        }
    }
}
