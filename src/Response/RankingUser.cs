using System.Collections;

namespace Response
{
	/// <summary>
	/// One row of a mission ranking; bestTime is in milliseconds.
	/// </summary>
	public class RankingUser : JsonData<RankingUser>
	{
		[JsonField]
		public long ranking { get; private set; }
		[JsonField]
		public long bestTime { get; private set; }
		[JsonField]
		public string userName { get; private set; }
		[JsonField]
		public long level { get; private set; }
		[JsonField]
		public long leaderCardId { get; private set; }

		public void Parse(IDictionary jsonObject)
		{
			ParseJson(jsonObject, this);
		}
	}
}
