/*
 * Overlay panel that, while active, lists one label per enemy in the current phase's wave and
 * shows that enemy master's JSON text. OnEnable builds the labels and OnDisable destroys them.
 */
using UnityEngine;

namespace Puzzle
{
	public class DebugPanel : OverlayPanel
	{
		[SerializeField]
		GameObject labelPrefab;

		[SerializeField]
		UIScrollView scrollView;

		[SerializeField]
		GameObject itemRoot;

		public override void Show()
		{
			base.Show();
		}

		public override void Hide()
		{
			// Deactivating the object triggers OnDisable, which clears the labels before the base
			// hide runs.
			gameObject.SetActive(false);
			base.Hide();
		}

		void OnEnable()
		{
			var phase = SingletonMonoBehaviour<Puzzle.PhaseSequence>.Instance.Peek();
			if (phase == null)
			{
				return;
			}

			foreach (var enemy in phase.wave.enemies)
			{
				var item = NGUITools.AddChild(this.itemRoot, this.labelPrefab);

				var label = item.GetComponent<UILabel>();
				label.text = enemy.master.jsonText;
			}

			var table = itemRoot.GetComponent<UITable>();
			table.Reposition();
		}

		void OnDisable()
		{
			foreach (Transform child in itemRoot.transform)
			{
				Object.Destroy(child.gameObject);
			}
		}
	}

}
