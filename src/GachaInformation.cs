/*
 * Holds a gacha id and turns it into a one-entry request map, e.g. id 3 gives gachaId "3".
 */
using System.Collections.Generic;

public class GachaInformation {

	public long gachaId;

	public GachaInformation(long id){
		gachaId = id;
	}

	public IDictionary<string, string> ToParam(){
		return new Dictionary<string,string>(){
			{"gachaId", gachaId.ToString()}
		};
	}

}
