/*
 * Base for popup confirmations: Show and Hide go to a serialized PopUpWindow, and each subclass
 * supplies Execute.
 */
using UnityEngine;

namespace Puzzle {
	public interface IConfirmWindow{
		void Show();
		void Execute();
	}
	public abstract class ConfirmWindow:MonoBehaviour ,IConfirmWindow{
		[SerializeField] private PopUpWindow window;
		public virtual void Show(){
			this.window.Show();
		}
		public abstract void Execute();
		public virtual void Hide(){
			this.window.Hide();
		}
	}
}
