/*
 * A header button that switches the mission menu between normal and special chapters. It shows a
 * badge when enterable special chapters still have new missions.
 */
using System.Linq;
using UnityEngine;

namespace Menu.Mission
{
	public class ChapterSwitchHeader : MonoBehaviour
	{		
		[SerializeField]
		UISprite circle;
		[SerializeField]
		GameObject specialButton;
		[SerializeField]
		GameObject normalButton;

		bool state;

		MissionSelectController controller;


		void Awake()
		{
			controller = GetComponentInParent<MissionSelectController>();

			SetNormalChapters();
			SetSpecialMissionCount();
		}

		public void DisableSwitch()
		{
			collider.enabled = false;
		}

		void SetButtonState(bool state)
		{
			this.state = state;
			normalButton.SetActive(state);
			// With state false the special button shows, and with true the normal button shows.
			specialButton.SetActive(!state);
		}

		public void SetNormalChapters()
		{
			SetButtonState(false);
		}

		public void SetSpecialChapters()
		{
			SetButtonState(true);
		}

		public void Toggle()
		{
			SetButtonState(!state);
		}

		void OnClick()
		{
			DecisionSound.PlaySE();
			// Clicking does not change state here; only SetNormalChapters, SetSpecialChapters or
			// Toggle change it.
			if (!state)
			{
				controller.OpenSpecialChapters();
			}
			else
			{
				controller.OpenNormalChapters();
				SetSpecialMissionCount();
			}
		}

		void SetSpecialMissionCount()
		{
			// Counts new missions in enterable special chapters, so chapters with 1 and 2 give 3
			// and the badge shows.
			var missionCount = Response.Chapter.specials.Select(c => c.CanEnter() ? c.missions.Where(m => m.newPlayFlg).ToList().Count : 0).Sum();
			circle.gameObject.SetActive(missionCount != 0);
		}

	}
}
