using System.Collections;

namespace Response
{
	/// <summary>
	/// One row of the present box. userPresentId names the row; presentId is the reward's master
	/// id (the card id for cards).
	/// </summary>
	public class Present : JsonData<Present>
	{
		[JsonField]
		public long userPresentId { get; private set; }
		[JsonField]
		public long presentType { get; private set; }
		[JsonField]
		public long presentId { get; private set; }
		[JsonField]
		public long presentNum { get; private set; }
		[JsonField]
		public string message { get; private set; }
		[JsonField]
		public string situation { get; private set; }

		public void Parse(IDictionary jsonObject)
		{
			ParseJson(jsonObject, this);
		}
	}
}
