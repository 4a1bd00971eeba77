/*
 * Moves a hand marker onto an object or loops it along a path of transforms with iTween, and
 * blinks it with an alpha tween. Hide stops any running path and hides the hand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Puzzle {
public class Pointer : MonoBehaviour {
    
	[SerializeField] private GameObject hand;
	[SerializeField] private TweenAlpha alpha;

	public void Move(GameObject target) {
		gameObject.transform.position = target.transform.position;
	}

	public void Show() {
		hand.gameObject.SetActive(true);
	}

	public void Hide() {
		iTween.Stop(gameObject);
		hand.gameObject.SetActive(false);
	}

	public void MovePath(IList<Transform> path) {
		// An earlier path's loop stops first.
		iTween.Stop(gameObject);
		transform.localPosition = path[0].localPosition;
		// With a single point the pointer only jumps there and no loop starts.
		if (path.Count < 2) return;
		// Each point adds half a second to one pass, so a four-point path loops every two seconds.
		iTween.MoveTo(gameObject, iTween.Hash(
					"path", path.Select(p => p.transform.localPosition).ToArray(),
					"looptype", iTween.LoopType.loop,
					"easetype", iTween.EaseType.linear,
					"movetopath", false,
					"islocal", true,
					"time", path.Count * 0.5f));
	}

	public void SetBlink(bool blink) {
		if (blink) {
			alpha.PlayForward();
		} else {
			// Disabling the tween stops the blink where it is, without rewinding the alpha.
			alpha.enabled = false;
		}
	}
}
}
