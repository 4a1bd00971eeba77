/*
 * Drives the mission detail popup from the choice of friend to the start of the mission.
 * SetMission stores the stage, its progress and master data and fills the deck panel. Show opens
 * the popup and loads friends, from a bundled text asset in the tutorial or from the mission/main
 * API otherwise. Choosing a friend slides to the deck panel. Attack sends mission/pre with the
 * stage, friend and main deck through TaskList, then loads the scenario or loading scene.
 * SetMission must run before Show or Attack, since both read its fields.
 */
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;
using Response;
using Puzzle;

namespace Menu.Mission
{
	public class MissionDetailWindowController : MonoBehaviour
	{
		delegate void BackButtonCallback();

		[SerializeField]
		GameObject missionDetailWindow;
		[SerializeField]
		FriendSelectPanel friendSelectPanel;
		[SerializeField]
		SelectDeckPanel selectDeckPanel;
		[SerializeField]
		GameObject clearRankPanePrefab;
		[SerializeField]
		PopUpWindow popUpWindow;
		[SerializeField]
		TweenPosition windowPartsTweenPosition;
		[SerializeField]
		TweenPosition contentTween;
		[SerializeField]
		Puzzle.Pointer pointer;
		[SerializeField]
		UIButton rewardButton;

		ApiClient client;
		MissionStage stage;
		Master.Mission master;
		Response.Mission mission;

		Friend selectedFriend;

		GameObject clearRankPane;

		/// <summary>
		/// The step-back action for the back button, set whenever a panel is entered.
		/// </summary>
		BackButtonCallback onBack;

		void Awake()
		{
			client = NetworkUtil.GetClient();
			if(PlayerStatus.IsInTutorial())
			{
				rewardButton.isEnabled = false;
				pointer.SetBlink(true);
				pointer.Show();
			}
		}

		public void SetMission(MissionStage stage)
		{
			this.stage = stage;
			mission = Response.Mission.all[stage.missionId];
			master = JsonDataCollection<Master.Mission>.Find(stage.missionId);

			selectDeckPanel.SetTitle(master.missionName);
			selectDeckPanel.SetCost(master.StaminaCost);
			selectDeckPanel.SetClearRank((int)mission.rank);
		}


		public void ShowClearReward()
		{
			// The pane is built and filled once, on first open; later calls only show it again.
			if (clearRankPane == null) 
			{
				clearRankPane = NGUITools.AddChild(this.gameObject, clearRankPanePrefab);
				clearRankPane.GetComponent<ClearRankPane>().SetMission(mission);
			}
			clearRankPane.GetComponent<PopUpWindow>().Show();
		}

		public void Show()
		{
			
			popUpWindow.Show();
			LoadFriends();
		}

		public void Hide()
		{
			popUpWindow.Hide();
			SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
			// The window is destroyed 0.2 seconds after the popup starts hiding.
			Destroy(missionDetailWindow, 0.2f);
		}

		void LoadFriends()
		{
			IRequest request;
			if(PlayerStatus.IsInTutorial())
			{
				var text = Resources.Load<TextAsset>("Tutorial/Friend");
				request = new FakeRequest(text.text);
			}
			else
			{
				request = client.MakeRequest("mission/main", stage, true);
			}
			request.onSuccess = OnLoadFriends;

			// The loading popup shown here is hidden again in OnLoadFriends or Hide.
			SingletonMonoBehaviour<PopUpLoading>.Instance.Show();
			StartCoroutine(request.Connect());
		}

		void OnLoadFriends(System.Collections.IDictionary response)
		{
			SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
			var missionMain = (System.Collections.IDictionary)response["missionMain"];
	        var friends = Friend.ParseList((System.Collections.IList)missionMain["friendList"]);
			friendSelectPanel.SetFriends(friends);
		}

		public void ShowDeckSelectPanel(Friend friend)
		{
			windowPartsTweenPosition.PlayForward();

			selectDeckPanel.SetFriend(friend);
			this.selectedFriend = friend;

			onBack = BackToFriendSelectPanel;
		}

		public void OnPushBackButton()
		{
			// Runs the registered step-back action; none exists until ShowDeckSelectPanel has run.
			onBack();
		}

		void BackToFriendSelectPanel()
		{
			windowPartsTweenPosition.PlayReverse();
			this.selectedFriend = null;
		}

		void BackToDeckSelectPanel()
		{
			contentTween.PlayReverse();
			onBack = BackToFriendSelectPanel;
		}

		public void Attack()
		{
			Load();
		}

		void Load()
		{
			var serializeData = SingletonMonoBehaviour<BattleSerializeData>.Instance;

			IRequest request;
			if(PlayerStatus.IsInTutorial())
			{
				// Tutorial missions load a bundled response, so mission 3 reads Tutorial/Mission3.
				var text = Resources.Load<TextAsset>("Tutorial/Mission"+stage.missionId);
				request = new FakeRequest(text.text);
			}
			else
			{
				// Outside the tutorial a friend must already be selected, because its user id goes
				// into the request.
				request = client.MakeRequest("mission/pre", new MissionStartParam(stage, selectedFriend.userId, PlayerStatus.mainDeckNo), true);
			}
			request.onSuccess = serializeData.StartMission;
			// A failed request returns to the menuStage scene, and reconnecting is turned off.
			request.onFail = ()=>{ 
				Application.LoadLevel("menuStage"); 
			};
			request.SetReconnect(false);
		
			serializeData.SetFriend(selectedFriend);
			serializeData.SetStage(stage);

			SingletonMonoBehaviour<TaskList>.Instance.StartRequest(request);
			Master.Tips.nextTips = Master.Tips.GetValidTips(Master.Tips.Position.MissionLoading).ToList();
			PlayerStatus.nextScene = "puzzle";

			// A mission with a before-scenario plays it in the ADV scene on its first play.
			// Otherwise the loading scene opens, with puzzle already set as the next scene.
			if(master.beforeSinario != string.Empty && mission.newPlayFlg)
			{
				PlayerStatus.scenarioName = master.beforeSinario;
				SingletonMonoBehaviour<PopUpLoading>.Instance.Show();
				Application.LoadLevel("ADV");
			}
			else
			{
				Application.LoadLevel ("loading");
			}
		}

	}
}
