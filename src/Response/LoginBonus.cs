using System.Collections;

namespace Response
{
	/// <summary>
	/// The player's state in a login bonus campaign: which campaign and how many days are given.
	/// </summary>
	public class LoginBonus : JsonData<LoginBonus>
	{
		[JsonField]
		public long loginBonusId { get; private set; }
		[JsonField]
		public long bonusDay { get; private set; }

		public void Parse(IDictionary jsonObject)
		{
			ParseJson(jsonObject, this);
		}
	}
}
