/// <summary>
/// Request parameters for the invite endpoint: adds userCode and skip as two string-typed entries
/// to the inherited param list.
/// </summary>
public class InvitationParam : Network.DefaultParam
{
	public string userCode;
	public long skip;
	
	public InvitationParam(string userCode,long skip){
		param.Add(new Network.StringParam<string>("userCode",userCode));
		param.Add(new Network.StringParam<long>("skip", skip));
	}
}
