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
		// Icons fade in one after another, each delayed by the durations of all earlier icons.
		var delay = 0f;
		foreach(var c in cards) {
			var obj = NGUITools.AddChild(grid.gameObject, CardIconPrefab);
			var tw = obj.GetComponent<TweenAlpha>();
			var di = obj.GetComponent<DropCardIcon>();
			di.SetCard(c);
			tw.delay = delay;
			delay += tw.duration;
			alphas.Add(tw);
		}
		grid.Reposition();
	}

	public void Display() {

		var delay = 0f;
		// With no cards, the "none" label fades in and takes 0.5 s. The result panel is told 0.4 s
		// after the last fade ends.
		if (alphas == null || alphas.Count == 0) {
			none.PlayForward();
			delay += 0.5f;
		} else {
			foreach (var a in alphas) {
				a.PlayForward();
				delay += a.duration;
			}
		}

		delay += 0.4f;
		Invoke("NotifyOnShow", delay);
	}

	private void NotifyOnShow() {
		var ret = GetComponentInParent<ResultPanel>();
		ret.OnShow();
	}
}
}
