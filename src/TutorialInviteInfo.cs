/*
 * Holds the three ids of an invite and turns them into request parameters keyed by field name,
 * each value written in decimal by long.ToString.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class TutorialInviteInfo{
	public long tutorialId;
	public long inviteId;
	public long userCode;
	
	public TutorialInviteInfo(long tutorialId,long inviteId,long userCode){
		this.tutorialId=tutorialId;
		this.inviteId=inviteId;
		this.userCode=userCode;
	}
	public IDictionary<string,string> ToParam(){
		// Each call builds a new dictionary, so callers can change it without touching this
		// object.
		var dic = new Dictionary<string,string>();
		dic["tutorialId"] = tutorialId.ToString();
		dic["inviteId"] = inviteId.ToString();
		dic["userCode"] = userCode.ToString();
		return dic;
	}
}
