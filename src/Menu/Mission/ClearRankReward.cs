/*
 * Fills one mission clear-rank row: it lights stars up to the rank, formats the time limit,
 * describes the reward from a master record and shows a marker when isGet is true. SetClearRank
 * needs the serialized stars, labels and the card master data in place before it is called.
 */
using UnityEngine;

namespace Menu.Mission {
public class ClearRankReward : MonoBehaviour {
	
	[SerializeField] private GameObject stars;
	[SerializeField] private UILabel timeLabel;
	[SerializeField] private UILabel rewardLabel;
	[SerializeField] private UILabel getLabel;

	public void SetClearRank(Master.MissionClearRank r, bool isGet) {

		var starNumber = 1;
		// Stars are walked in child order, so with clearRank 2 and three children the first two
		// get the on sprite and the third the off sprite; reordering the children changes which
		// ones light.
		foreach (Transform star in stars.transform) {
			var sprite = star.GetComponent<UISprite>();
			if (starNumber <= r.clearRank) {
				sprite.spriteName = "mission_icon_star_on";
			} else {
				sprite.spriteName = "mission_icon_star_off";
			}
			starNumber++;
		}

		timeLabel.text = ConvertSecToTimeLabel((int)r.clearTime);
		rewardLabel.text = ConvertRewardTypeToLabel(r);
		getLabel.text = isGet ? "獲得" : string.Empty;
	}

	/// <summary>
	/// Whole seconds split into minutes and seconds with a fixed zero third field, e.g. 125 gives
	/// 02:05:00; minutes are not capped, so 6000 shows 100:00:00.
	/// </summary>
	private string ConvertSecToTimeLabel(int time) {
		var min = time / 60;
		var sec = time % 60;
		return string.Format("{0:00}:{1:00}:00以内", min, sec);
	}

	private string ConvertRewardTypeToLabel(Master.MissionClearRank r) {
		string label = string.Empty;
		var type = (PresentState)r.rewardType;
		// Reward types not listed here leave the label empty.
		switch (type) {
			case PresentState.Card:
				var card = new Card(JsonDataCollection<Master.Card>.Find(r.rewardId));
				label = string.Format("{0}{1}枚", card.name, r.rewardNum);
				break;
			case PresentState.FriendPoint:
				label = string.Format("フレンドポイント{0}FP", r.rewardNum);
				break;
			case PresentState.Money:
				label = string.Format("ゴールド{0}G", r.rewardNum);
				break;
			case PresentState.Stone:
				label = string.Format("エヴァストーン{0}個", r.rewardNum);
				break;
		}

		return label;
	}
}
}
