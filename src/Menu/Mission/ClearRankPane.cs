/*
 * Fills a popup with a mission's best times, its clear-rank rewards and the star rank the player
 * earned.
 */
using Master;
using UnityEngine;
using Response;
using System.Linq;

namespace Menu.Mission
{
	public class ClearRankPane : MonoBehaviour
	{
		[SerializeField]
		GameObject clearRankPrefab;
		[SerializeField]
		BestTimeDisplay bestTime;
		[SerializeField]
		UIGrid grid;
		[SerializeField]
		UISprite clearRankDisplay;
		[SerializeField]
		UILabel ranking;

	    public void SetMission(Response.Mission mission)
		{
			var userRank = (int)mission.rank;
			bestTime.SetTime(mission.weekBestTime, mission.bestTime);
			var rewards = MissionClearRank.GetClearRank(mission.missionId, 0).ToList();
			AdjustClearRankPrefabNum(3);
			int i = 0;
			// Rewards fill the slots lowest rank first. A reward counts as earned when its rank is
			// at or below the player's, so rank 2 marks ranks 1 and 2.
			foreach (var reward in rewards.OrderBy(r => r.clearRank))
			{
				var child = grid.transform.GetChild(i).gameObject;
				child.GetComponent<ClearRankReward>().SetClearRank(reward, reward.clearRank <= userRank);
				++i;
			}
			clearRankDisplay.spriteName = string.Format("mission_img_star{0}", userRank);
		}

		void AdjustClearRankPrefabNum(int n)
		{
			// Keeps exactly three reward slots, removing children from the front or adding prefabs
			// as needed.
			while(grid.transform.childCount > 3)
			{
				NGUITools.Destroy(grid.transform.GetChild(0).gameObject);
			}

			while(grid.transform.childCount < 3)
			{
				NGUITools.AddChild(grid.gameObject, clearRankPrefab);
			}
		}
	}
}
