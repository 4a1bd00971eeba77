/*
 * Keeps battle data alive across scene loads: the chosen friend and stage, the mission data parsed
 * when a mission starts, and the pending result that is posted to the server. MakeRequest builds
 * the result parameters and saves them to PlayerPrefs under "BattleResult" outside the tutorial.
 * It then returns a "mission/post" request whose success handler is EndMission. GetPreviousRequest
 * rebuilds the same request from the saved copy, so a result that was never posted can be sent
 * again later. EndMission clears the saved result, applies the server's status, cards and chapter
 * data, and marks the played mission, updating its score only when the run was a clear.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

using MiniJSON;
using Response;

using Puzzle;
using Network;

public class BattleSerializeData:SingletonMonoBehaviour<BattleSerializeData> {
	public MissionRuntimeData mission{get;private set;}
	public Friend friend{get;private set;}
	public MissionStage stage {get;private set;}
	private GameStatus _status;
	private bool missionClear;
	public GameStatus status{
		// Created on first read, so status is never null.
		get{ return _status = _status ?? new GameStatus() ;}
	}
	public bool HasRequest{get;private set;}
	private MissionResultParam _requestParam;
	public MissionResultParam requestParam{
		get{
			// The in-memory value wins when set. Otherwise the saved JSON is parsed on every read
			// without being stored in _requestParam, and as a side effect stage is replaced by the
			// saved chapter, mission and kind. A missing or empty save gives null.
			if(this._requestParam != null){
				return this._requestParam;
			}
			var json = PlayerPrefs.GetString("BattleResult",string.Empty);
			if(string.IsNullOrEmpty(json)){
				return null;
			}
			var dict = Json.Deserialize(json) as IDictionary;
			var response = new SerializedResponse();
			var param = response.Parse(dict);
			this.stage = response.stage;
			return param;
		}
		set{
			this._requestParam = value;
			// A null value is stored as an empty string, which the getter reads back as null.
			PlayerPrefs.SetString("BattleResult",value==null? string.Empty : value.ToJson());
		}
	}
	/// <summary>
	/// Mirrors the saved JSON; every field is read as long, and time, wave, result and follow are
	/// narrowed to int when the MissionResultParam is built.
	/// </summary>
	private class SerializedResponse : JsonData<SerializedResponse>{
		[JsonField]
		public long chapterId{get;set;}
		[JsonField]
		public long clearTime{get;set;}
		[JsonField]
		public long clearWave{get;set;}
		[JsonField]
		public long follow{get;set;}
		[JsonField]
		public long friendCardId{get;set;}
		[JsonField]
		public long friendId{get;set;}
		[JsonField]
		public long missionId{get;set;}
		[JsonField]
		public long missionKind{get;set;}
		[JsonField]
		public long missionRewardId{get;set;}
		[JsonField]
		public long result{get;set;}
		public MissionStage stage;
		public MissionResultParam Parse(IDictionary json){
			JsonData<SerializedResponse>.ParseJson(json,this);
			this.stage = new MissionStage(this.chapterId,this.missionId,this.missionKind);
			return new MissionResultParam(
				this.stage,
				this.friendId,
				this.friendCardId,
				missionRewardId,
				(int)clearTime,
				(int)clearWave,
				(int)result,
				(int)follow
			);
		}
	}

	// Use this for initialization
	void Awake () {
		// Keeps this object, and all the data above, across scene changes.
		DontDestroyOnLoad(this.gameObject);
	}
	public void SetFriend(Friend friend){
		this.friend = friend;
	}
	public void SetStage(MissionStage stage){
		this.stage = stage;
	}
	public void StartMission(IDictionary response){
		var mission = new MissionRuntimeData();
		mission.Parse(response["mission"] as IDictionary);
		this.mission = mission;
		this.missionClear = false;
		// Reads stage, so SetStage or the requestParam getter must have set it before this runs.
		PlayerStatus.lastPlayChapter = stage.chapterId;
		status.playerSp = 0;
	}

	public IRequest MakeRequest(int clearWave,int clearTime,bool isClear,bool followFriend){
		// Kept for EndMission, which updates the score only when this is true; the posted result
		// code is 1 for a clear and 2 otherwise.
		this.missionClear = isClear;
		//パラメータの生成
		var param = new MissionResultParam(
			stage,
			friend,
			mission.missionRewardId,
			clearTime,
			clearWave,
			isClear ? 1 : 2,
			followFriend
		);
		// Tutorial results are not saved, so GetPreviousRequest cannot resend them and EndMission
		// sees a clear time of 0.
		if(!PlayerStatus.IsInTutorial()){
			this.requestParam = param;
		}
		//リクエストの生成
		var req = NetworkUtil.GetClient().MakeRequest("mission/post",param,true);
		// On success EndMission clears the saved result and applies the response.
		req.onSuccess = EndMission;

		return req;
	}
	public IRequest GetPreviousRequest(){
		// Falls back to the saved copy when nothing is in memory, and returns null when no result
		// is pending.
		if(this.requestParam == null){
			return null;
		}
		var req = NetworkUtil.GetClient().MakeRequest("mission/post",this.requestParam,true);
		req.onSuccess = this.EndMission;
		return req;
	}
	/// <summary>
	/// clearTime is read before requestParam is cleared, since clearing it also empties the saved
	/// copy. A tutorial result is not saved, so it has no clear time.
	/// </summary>
	public void EndMission(IDictionary response){
		var clearTime = this.requestParam == null ? 0 : this.requestParam.clearTime;
		this.requestParam = null;
		var json = response["mission"] as IDictionary;

		var missionPost = new MissionPost();
		missionPost.Parse(json);

		PlayerStatus.UpdateByJson(missionPost.status.json);

		if(missionPost.getCards != null){
			foreach(var card in missionPost.getCards){
				PlayerStatus.cardList.Add(new Card(card));
			}
		}
		if(missionPost.chapter != null){
			PlayerStatus.lastPlayChapter = missionPost.chapter.chapterId;
			Chapter.AppendNewMission(missionPost.chapter);
		}

		// Kind 1 searches the normal chapters and any other kind the special ones; First throws if
		// the stage's chapter or mission is not in that list.
		var list = (stage.missionKind == 1 ? Chapter.normals : Chapter.specials);
		var chapter = list.First(c => c.chapterId == stage.chapterId);
		var mission = chapter.missions.First(m => m.missionId == stage.missionId);
		// Marked whether or not the run was cleared; only the score depends on the clear.
		mission.Mark();

		if(this.missionClear){
			mission.UpdateScore(missionPost.rank,clearTime);
		}
	}
}
