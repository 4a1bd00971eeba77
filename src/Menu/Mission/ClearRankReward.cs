using UnityEngine;

namespace Menu.Mission {
public class ClearRankReward : MonoBehaviour {
	
	[SerializeField] private GameObject stars;
	[SerializeField] private UILabel timeLabel;
	[SerializeField] private UILabel rewardLabel;
	[SerializeField] private UILabel getLabel;

	public void SetClearRank(Master.MissionClearRank r, bool isGet) {

		var num = 1;
		foreach (Transform s in stars.transform) {
			var sp = s.GetComponent<UISprite>();
			// Stars are filled in child order, so the first clearRank children turn on.
			if (num <= r.clearRank) {
				sp.spriteName = "mission_icon_star_on";
			} else {
				sp.spriteName = "mission_icon_star_off";
			}
			num++;
		}

		timeLabel.text = ConvertSecToTimeLabel((int)r.clearTime);
		rewardLabel.text = ConvertRewartTypeToLabel(r);
		getLabel.text = isGet ? "獲得" : string.Empty;
	}

	private string ConvertSecToTimeLabel(int time) {
		// Seconds are shown as mm:ss with a fixed ":00" suffix. For example, 125 becomes
		// "02:05:00以内".
		var min = time / 60;
		var sec = time % 60;
		return string.Format("{0:00}:{1:00}:00以内", min, sec);
	}

	private string ConvertRewartTypeToLabel(Master.MissionClearRank r) {
		string str = string.Empty;
		var type = (PresentState)r.rewardType;
		// Reward types not listed here get an empty label.
		switch (type) {
			case PresentState.Card:
				var c = new Card(JsonDataCollection<Master.Card>.Find(r.rewardId));
				str = string.Format("{0}{1}枚", c.name, r.rewardNum);
				break;
			case PresentState.FriendPoint:
				str = string.Format("フレンドポイント{0}FP", r.rewardNum);
				break;
			case PresentState.Money:
				str = string.Format("ゴールド{0}G", r.rewardNum);
				break;
			case PresentState.Stone:
				str = string.Format("エヴァストーン{0}個", r.rewardNum);
				break;
		}

		return str;
	}
}
}
