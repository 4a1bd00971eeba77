/*
 * Collects distinct effect ids in a set and steps through them. Show starts the iteration and each
 * Pop advances it, replaying the scale tween. When no id is left, Pop clears the set. Show must be
 * called before Pop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Obsolete]
public class SkillEffectDisplay : SingletonMonoBehaviour<SkillEffectDisplay>
{
	[SerializeField]
	TweenScale display;

	HashSet<int> effectSet = new HashSet<int>();

	IEnumerator<int> iterator;

	public void AddEffect(int effect)
	{
		this.effectSet.Add(effect);
	}

	public void Show()
	{
		this.iterator = this.effectSet.GetEnumerator();
		this.Pop();
	}

	public void Pop()
	{
		if (!this.iterator.MoveNext())
		{
			this.effectSet.Clear();
			return;
		}

		this.display.ResetToBeginning();
		this.display.PlayForward();
	}
}
