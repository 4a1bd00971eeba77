/*
 * Persistent singleton that routes the tutorial. TutorialTrigger records the server's step id in
 * PlayerStatus and loads the scene for that step; some steps also set preset money, level and exp
 * and send a tracking event. After a battle, FinishBattle either plays a scenario or reports to
 * "tutorial/result", and the reply's id is fed back into TutorialTrigger. EndTutorial reports to
 * "tutorial/end", then waits for master data, logs in and opens the menu stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Network;

public class TutorialController : SingletonMonoBehaviour<TutorialController>
{
	const int SCENARIO_1 = 1;
	const int BATTLE_1 = 2;
	const int POWER_UP = 3;
	const int BATTLE_2 = 4;
	const int BATTLE_3 = 5;
	const int BATTLE_4 = 6;
	const int REGISTER_NAME = 7;
	const int SELECT_CARD = 8;
	const int INVITE = 9;
	const int END_TUTORIAL = 10;
	ApiClient client;
	
	void Awake()
	{
		// The object outlives scene loads, so request coroutines and callbacks started before a
		// LoadLevel still complete.
		DontDestroyOnLoad(gameObject);
		client = NetworkUtil.GetClient();
	}
	
	public static void TutorialTrigger(int id){
		// Stored first so FinishBattle and the next scene's TutorialManager can read the current
		// step.
		PlayerStatus.tutorialId = id;
		switch(id)
		{
		case SCENARIO_1:
			Scenario("Tutorial1");
			break;
		case BATTLE_1:
			FirstBattle();
			break;
		case POWER_UP:
			PartyTrackEventHandler.SendPassTutorial1();
			PlayerStatus.money = 1000;
			PlayerStatus.level = 2;
			PlayerStatus.exp = 8;
			PowerUp();
			break;
		case BATTLE_2:
			Battle();
			break;
		case BATTLE_3:
			PartyTrackEventHandler.SendPassTutorial2();
			PlayerStatus.money = 2100;
			PlayerStatus.level = 3;
			PlayerStatus.exp = 37;
			Battle();
			break;
		case BATTLE_4:
			PartyTrackEventHandler.SendPassTutorial3();
			PlayerStatus.money = 3300;
			PlayerStatus.level = 4;
			PlayerStatus.exp = 98;
			Battle();
			break;
		case REGISTER_NAME:
			PartyTrackEventHandler.SendPassTutorial4();
			// Steps 7, 8 and 9 all load the "tutorial" scene; TutorialManager then picks the panel
			// from tutorialId.
			RegisterUserData();
			break;
		case SELECT_CARD:
			RegisterUserData();
			break;
		case INVITE:
			RegisterUserData();
			break;
		case END_TUTORIAL:
			// TutorialTrigger is static, so it reaches the instance method through Instance.
			TutorialController.Instance.EndTutorial();
			break;
		default:
			// An unknown id sends the player to the title scene.
			Application.LoadLevel("title");
			break;
		}
	}
	
	//名前登録
	static void RegisterUserData(){
		
		PlayerStatus.nextScene = "tutorial";
		Application.LoadLevel("loading");	
	}
	
	//味方と戦う場合
	static void FirstBattle(){
		
		MissionStage stage = new MissionStage(9999L, 999901L, 3L);
		
		TextAsset tutorialFriend = Resources.Load("Tutorial/Friend") as TextAsset;
		IDictionary responseBasic = Json.Deserialize(tutorialFriend.text) as IDictionary;
		IDictionary missionMain = responseBasic["missionMain"] as IDictionary;
		// Only friends[0] is used, so the resource's friendList must have at least one entry.
		IList<Response.Friend> friends = Response.Friend.ParseList(missionMain["friendList"] as IList);
		
		TextAsset mission = Resources.Load<TextAsset>("Tutorial/Mission999901");
		
		BattleSerializeData battleData = BattleSerializeData.Instance;
		battleData.SetFriend(friends[0]);
		battleData.SetStage(stage);
		battleData.StartMission(Json.Deserialize(mission.text) as IDictionary);
		
		//デッキをつくる
		PlayerStatus.Decks[0] = CardUtil.GetFirstTutorialDeck();
		PlayerStatus.mainDeckNo = 1;
		
		Application.LoadLevel("puzzle");
	}
	
	//味方と戦う場合を除く、ステージに移動する場合
	static void Battle(){
		PlayerStatus.nextScene = "tutorialStage";
		Application.LoadLevel("loading");	
	}
	
	//建物を回る場合
	static void Scenario(string name)
	{
		PlayerStatus.nextScene = "ADV";
		PlayerStatus.scenarioName = name;
		Application.LoadLevel("loading");	
	}
	
	#region 戦闘終了後に呼び出される
	public void FinishTutorial(){
		IRequest request = client.MakeRequest("tutorial/result", true);
		request.onSuccess = OnSuccess;
		StartCoroutine(request.Connect());
	}
	
	public void FinishBattle(){
		
		// BATTLE_3 plays Tutorial2 and BATTLE_4 plays Tutorial3. Any other step, including
		// BATTLE_1 and BATTLE_2, reports the result to the server.
		switch(PlayerStatus.tutorialId)
		{
		case BATTLE_3:
			Scenario("Tutorial2");
			break;
		case BATTLE_4:
			Scenario("Tutorial3");
			break;
		default:
			FinishTutorial();
			break;
		}
	}
	#endregion
	
	public void EndTutorial(){
		PartyTrackEventHandler.SendEndTutorial();
		
		IRequest request = client.MakeRequest("tutorial/end", true);
		request.onSuccess = OnSuccessEnd;
		StartCoroutine(request.Connect());
		FoxPlugin.sendLtv(3589);
	}
	
	static void PowerUp(){
		PlayerStatus.nextScene = "menuStage";
		PlayerStatus.pageStatus = PageStatus.Card;
		Application.LoadLevel("loading");
	}
	
	#region チュートリアル送信の戻りで呼び出される
	/// <summary>終了通知の返事</summary>
	void OnSuccessEnd(IDictionary response){
		StartCoroutine(Login());
	}
	
	/// <summary>ログイン処理</summary>
	IEnumerator Login(){
		PopUpLoading.Instance.Show();
		// Login waits until master data is initialised.
		yield return StartCoroutine(Master.MasterInitializer.Instance.WaitForInit());
		IRequest request = client.MakeRequest("login", true);
		request.onSuccess = OnLogin;
		request.onFail = OnFailLogin;
		StartCoroutine(request.Connect());
	}
	
	void OnLogin(IDictionary response) {
		PlayerStatus.Login(response);
		PlayerStatus.pageStatus = PageStatus.Menu;
		Application.LoadLevel("menustage");
	}
	
	void OnFailLogin() {
		// A failed login only hides the popup; there is no retry.
		PopUpLoading.Instance.Hide();
	}
	
	//チュートリアル送信
	void OnSuccess(IDictionary response){
		IDictionary tutorialResult = (IDictionary)response["tutorialResult"];
		IDictionary tutorial = (IDictionary)tutorialResult["tutorial"];
		// Example: a reply id of 3 is POWER_UP, which sets money 1000, level 2 and exp 8, then
		// opens the card page.
		long tutorialId = (long)tutorial["tutorialId"];
		TutorialTrigger((int)tutorialId);
	}
	
	#endregion
}
