/*
 * Fills the result screen's clear-rank section by adding one reward row with its rank stars under
 * the table for each entry, then shows the clear time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Puzzle.Result {
public class ClearRankPane : DefaultPane {

	[SerializeField] private GameObject rewardPrefab;
	[SerializeField] TimeDisplay display;
	[SerializeField] private UITable rewardTableRoot;

	public void SetClearRank(IList<Master.MissionClearRank> rewards, int time) {

		// Rows are only added, so calling this twice keeps the first set of rows.
		foreach (var r in rewards) {
			var item = NGUITools.AddChild(rewardTableRoot.gameObject, rewardPrefab);
			var reward = item.GetComponent<RewardRenderer>();
			reward.SetReward(r);
			var star = item.GetComponent<RankStarRenderer>();
			star.SetRank((int)r.clearRank);
		}
		display.SetTime(time);
	}
}
}
