/*
 * One mission row in a chapter list. It shows the mission's name, best times, earned stars, clear
 * and new marks, event icon and stamina cost, and it turns taps into MissionSelectController
 * calls. Before a mission starts, its stamina cost is checked against the player's maximum and
 * current stamina; if either is short, an error popup shows instead.
 */
using Response;
using Master;
using UnityEngine;

namespace Menu.Mission
{
	public class MissionButton : MonoBehaviour
	{
		[SerializeField]
		UIButton button;
		[SerializeField]
		UILabel missionName;
		[SerializeField]
		BestTimeDisplay bestTime;
		[SerializeField]
		GameObject starts;
		[SerializeField]
		UISprite frame;
		[SerializeField]
		UISprite eventIcon;
		[SerializeField]
		UISprite clearIcon;
		[SerializeField]
		UISprite newIcon;
		[SerializeField]
		UILabel useStamina;
		[SerializeField]
		GameObject rankingButton;

		Response.Mission mission;

		MissionSelectController _controller;
		MissionSelectController controller
		{
			get
			{
				// The controller is looked up on first use and then cached.
				if(_controller == null)
				{
					_controller = GetComponentInParent<MissionSelectController>();
				}
				return _controller;
			}
		}

		public void SetMissionData(Response.Mission m)
		{
			this.mission = m;
			var master = m.master;
			missionName.text = master.missionName;
			bestTime.SetTime(mission.weekBestTime, mission.bestTime);
			// Lights the first rank stars, so rank 2 turns on children 0 and 1; the rest keep the
			// prefab's sprite.
			for(var i = 0; i < mission.rank; ++i)
			{
				var child = starts.transform.GetChild(i);
				child.GetComponent<UISprite>().spriteName = "mission_icon_star_on";
			}

			clearIcon.enabled = mission.clearFlg;
			// Cleared missions use the off background and uncleared missions use the on
			// background.
			var sprite = string.Format("friend_btnBG_friendList_{0}", mission.clearFlg ? "off" : "on");
			button.normalSprite = sprite;
			frame.spriteName = sprite;
			newIcon.enabled = mission.newPlayFlg;

			var isEvent = master.IsBonus();
			eventIcon.enabled = isEvent;
			if(isEvent)
			{
				eventIcon.spriteName = master.EventIconName();
			}
			useStamina.text = master.StaminaCost.ToString();
		}

		public void DisableRanking()
		{
			rankingButton.SetActive(false);
		}

		public void Mission()
		{
			// If the cost is above the maximum, recovering stamina cannot help, so only cancel is
			// offered. A mere shortfall also offers a trip to the shop.
			if(PlayerStatus.maxStamina < mission.master.StaminaCost)
			{
                var error = ErrorPanel.Instance;
				error.SetError("消費行動力が最大行動力を超えています");
                error.AddCallback("キャンセル", ()=> ErrorPanel.Instance.Hide());
				error.Show();
				return;
			}

			if(PlayerStatus.stamina < mission.master.StaminaCost)
			{
                var error = ErrorPanel.Instance;
				error.SetError("行動力が不足しています");
                error.AddCallback("行動力を回復する", MoveToShop);
                error.AddCallback("キャンセル", ()=> ErrorPanel.Instance.Hide());
				error.Show();
				return;
			}
			controller.SelectMission(mission.missionId);
		}

		public void Ranking()
		{
			controller.ShowRanking(mission);
		}

		public void ShowClearRank()
		{
			controller.ShowClearRank(mission);
		}

		void MoveToShop()
		{
			// Sets the shop to open its stamina recovery window before switching to the shop page.
			ShopController.autoOpenWindow = ShopWindow.StaminaRecovery;
			FindObjectOfType<MainPageController>().MoveToShop();
		}
	}
}
