/*
 * Rebuilds the mission buttons whenever a chapter is chosen, and fits the menu background to the
 * screen height on Awake. Buttons are added in reverse mission order, then laid out, and the
 * scroll is reset.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Puzzle;

namespace Menu.Mission
{
	public class MissionList : MonoBehaviour
	{
		[SerializeField]
		GameObject missionButtonPrefab;
		[SerializeField]
		GameObject handPrefab;
		[SerializeField]
		GameObject missionTopBG;
		[SerializeField]
		GameObject missionCenterGB;
		UIRootScale uiRootScale;
		[SerializeField]
		GameObject missionScrollView;

		void Awake()
		{
			uiRootScale = FindObjectOfType<UIRootScale>();
			AdjustBackground();
		}

		public void UpdateMissions(Response.Chapter chapter)
		{
			DestroyMission();
			CreateMission(chapter);
		}

		public void DestroyMission()
		{
			foreach(Transform child in missionScrollView.transform)
			{
				// Destroy only takes effect at the end of the frame, so buttons are deactivated to
				// disappear at once.
				child.gameObject.SetActive(false);
				Destroy(child.gameObject);
			}
		}

		void CreateMission(Response.Chapter c)
		{
			if(c == null || c.missions == null)
			{
				Debug.LogError("Invalid argument. Chapter is null reference.");
				return;
			}

			// Copies the list so reversing it leaves the chapter's own missions in order; missions
			// A, B, C become buttons C, B, A.
			var missions = new List<Response.Mission>(c.missions);
			missions.Reverse();
			foreach(var mission in missions)
			{
				var buttonObject = NGUITools.AddChild(missionScrollView, missionButtonPrefab);
				var menuButton = buttonObject.GetComponent<MissionButton>();
				menuButton.SetMissionData(mission);

				if(PlayerStatus.IsInTutorial())
				{
					menuButton.DisableRanking();
				}
			}
			missionScrollView.GetComponent<UIGrid>().Reposition();
			missionScrollView.GetComponent<UIScrollView>().ResetPosition();

			// With 4 old buttons still present and 3 new ones, childCount is 7 and the hand goes
			// on child 7 - 3 = 4.
			if(PlayerStatus.IsInTutorial())
			{
				// The pointer marks the first new button (old ones stay until the frame ends), which
				// after the reverse is the chapter's last mission.
				var first = missionScrollView.transform.GetChild(missionScrollView.transform.childCount - missions.Count).gameObject;
				var hand = NGUITools.AddChild(first, handPrefab);
				var pointer = hand.GetComponent<Puzzle.Pointer>();
				pointer.SetBlink(true);
				pointer.Show();
			}
		}

		/// <summary>
		/// iPhone5での下の隙間を視差の規定値を保ったまま狭くする。
		/// </summary>
		void AdjustBackground()
		{
			// 960 is the base height. At 1136, diff is 176 and half_diff is 88, so the top
			// background rises 176, and the center sprite and scroll panel grow by 176 and rise
			// 88. Shorter screens shrink instead.
			var diff = uiRootScale.Height - 960;
			var half_diff = diff / 2;
			missionTopBG.transform.localPosition += Vector3.up * diff;
			missionCenterGB.GetComponent<UISprite>().height += diff;
			missionCenterGB.transform.localPosition += Vector3.up * half_diff;
			var panel = missionScrollView.GetComponent<UIPanel>();
			panel.SetRect(0.0f, 0.0f, 620.0f, panel.height + diff);
			panel.transform.localPosition += Vector3.up * half_diff;
		}
	}
}
