/*
 * Shows dropped cards on the result screen. SetCards adds one icon per card with staggered fade
 * delays; Display plays those fades, or the none tween when there are no cards, and then calls
 * OnShow on the parent ResultPanel once they should be done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Puzzle.Result {
public class CardDisplay : MonoBehaviour {
     
    [SerializeField] private GameObject CardIconPrefab;
	[SerializeField] TweenAlpha none;
	[SerializeField] UIGrid grid;

	private List<TweenAlpha> alphas;

	public void SetCards(IList<Master.Card> cards) {
		alphas = new List<TweenAlpha>();
		var delay = 0f;
		foreach(var card in cards) {
			var obj = NGUITools.AddChild(grid.gameObject, CardIconPrefab);
			var alpha = obj.GetComponent<TweenAlpha>();
			var icon = obj.GetComponent<DropCardIcon>();
			icon.SetCard(card);
			// Each icon waits for all earlier durations, so three 0.2-second fades start at 0, 0.2
			// and 0.4.
			alpha.delay = delay;
			delay += alpha.duration;
			alphas.Add(alpha);
		}
		grid.Reposition();
	}

	public void Display() {

		var delay = 0f;
		if (alphas == null || alphas.Count == 0) {
			none.PlayForward();
			delay += 0.5f;
		} else {
			foreach (var alpha in alphas) {
				alpha.PlayForward();
				delay += alpha.duration;
			}
		}

		// The callback waits the summed durations plus 0.4 seconds, or 0.5 plus 0.4 with no cards;
		// calling Display before SetCards takes the empty path.
		delay += 0.4f;
		Invoke("NotifyOnShow", delay);
	}

	private void NotifyOnShow() {
		var resultPanel = GetComponentInParent<ResultPanel>();
		resultPanel.OnShow();
	}
}
}
