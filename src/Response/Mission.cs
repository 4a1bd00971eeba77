/*
 * Holds a player's progress on one mission and registers every parsed mission in a static
 * dictionary keyed by id, so a later parse of the same id replaces the earlier entry. UpdateScore
 * merges a new result into the stored best values.
 */
using System.Collections;

namespace Response {
	public class Mission : JsonData<Mission> {
		private Master.Mission _master;
		private static System.Collections.Generic.IDictionary<long, Mission> _all;

		[JsonField]
		public long missionId { get; private set; }
		[JsonField]
		public bool clearFlg { get; private set; }
		[JsonField]
		public bool newPlayFlg { get; private set; }
		[JsonField]
		public long rank { get; private set; }
		[JsonField]
		public long bestTime { get; private set; }
		[JsonField]
		public long weekBestTime { get; private set; }

		public void Parse (IDictionary jsonObject) {
			ParseJson (jsonObject, this);
			Mission.all [this.missionId] = this;
		}

		public void Mark () {
			this.newPlayFlg = false;
		}

		/// <summary>
		/// Rank keeps the higher value and both times keep the lower, with 0 meaning no time yet;
		/// both are compared with the weekBestTime argument. Example: bestTime 0 and a new time 42
		/// give 42; bestTime 30 stays 30.
		/// </summary>
		public void UpdateScore (long rank, long weekBestTime) {
			if (!this.clearFlg) {
		      	this.clearFlg = true;
			}
			if (this.rank < rank) {
		      	this.rank = rank;
			}
			if (this.weekBestTime == 0 || this.weekBestTime > weekBestTime) {
		      	this.weekBestTime = weekBestTime;
			}
			if (this.bestTime == 0 || this.bestTime > weekBestTime) {
		      	this.bestTime = weekBestTime;
			}
		}

		public bool IsNewBestTime(long time) {
			return this.bestTime == 0 || this.bestTime > time;
		}

		public Master.Mission master {
			get {
				if (this._master == null) {
					this._master = Master.Mission.Find (this.missionId);
				}
				return this._master;
			}
		}

		public static System.Collections.Generic.IDictionary<long, Mission> all {
			get {
				if (Mission._all == null) {
					Mission._all = new System.Collections.Generic.Dictionary<long, Mission> ();
				}
				return Mission._all;
			}
		}
	}
}
