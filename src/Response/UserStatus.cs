using System.Collections;

namespace Response {
	/// <summary>
	/// The userStatus block of an answer; json keeps the block as sent, for PlayerStatus.UpdateByJson.
	/// </summary>
	public class UserStatus : JsonData<UserStatus> {
		[JsonField]
		public string userName { get; private set; }
		[JsonField]
		public string comment { get; private set; }
		[JsonField]
		public long level { get; private set; }
		[JsonField]
		public long exp { get; private set; }
		[JsonField]
		public long money { get; private set; }
		[JsonField]
		public long stone { get; private set; }
		[JsonField]
		public long friendPoint { get; private set; }
		[JsonField]
		public long stamina { get; private set; }
		/// <summary>
		/// Unix seconds from which the next stamina point is counted.
		/// </summary>
		[JsonField]
		public long staminaRecoveryTime { get; private set; }
		[JsonField]
		public long maxCardNum { get; private set; }
		/// <summary>
		/// The largest card box that expansion can reach.
		/// </summary>
		[JsonField]
		public long maxCardExtension { get; private set; }
		/// <summary>
		/// How many users the player follows now.
		/// </summary>
		[JsonField]
		public long followNum { get; private set; }
		/// <summary>
		/// The shop asks the age bracket before the stone list (until the adult bracket is given).
		/// </summary>
		[JsonField]
		public bool checkAge { get; private set; }

		public IDictionary json { get; private set; }

		public void Parse (IDictionary jsonObj) {
			this.json = jsonObj;
			ParseJson (jsonObj, this);
		}
	}
}
