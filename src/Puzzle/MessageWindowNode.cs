/*
 * Creates the message window from the prefab on the first GetWindow call and returns that same
 * instance on every later call.
 */
using UnityEngine;

namespace Puzzle
{
	public class MessageWindowNode : SingletonMonoBehaviour<MessageWindowNode>
	{
		[SerializeField]
		private GameObject prefab;
		
		private MessageWindow _window;

		public MessageWindow GetWindow()
		{
			if (_window != null)
			{ return _window; }

			var go = NGUITools.AddChild(gameObject, prefab);
			_window = go.GetComponent<MessageWindow>();

			return _window;
		}
	}
}
