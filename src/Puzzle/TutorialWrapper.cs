namespace Puzzle {
	/// <summary>
	/// A tutorial handler that sees each battle event before passing it on to the wrapped handler.
	/// </summary>
	public interface TutorialWrapper : EventNotifier.Handler {
		void SetHandler(EventNotifier.Handler handler);
	}
}
