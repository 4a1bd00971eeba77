/*
 * Parses the data for starting a mission, its waves and their enemies, and keeps the raw JSON so
 * it can be serialized back. Money and experience are summed over the waves, and dropCards lists
 * the master card of each card drop.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

namespace Response {
	public class MissionRuntimeData : JsonData<MissionRuntimeData> {
		private IDictionary json;

		[JsonField]
		public long missionRewardId { get; private set; }
		[JsonField]
		public long useStamina { get; private set; }
		[JsonField]
		public long waveNum { get; private set; }

		public IList<Wave> waveList { get; private set; }


		public void Parse(IDictionary jsonObj) {
			this.json = jsonObj;
			// Reset before parsing so a second Parse does not keep old waves.
			this.waveList = new List<Wave> ();
			ParseJson(jsonObj, this);
			foreach (IDictionary json in (IList)jsonObj["wave"]) {
				Wave wave = new Wave ();
				wave.Parse (json);
				this.waveList.Add (wave);
			}
		}

		public string Serialize() {
			return Json.Serialize(json);
		}

		public int GetMoney() {
			return this.waveList.Select (w => w.GetTotalMoney ()).Sum ();
		}

		public int GetExp() {
			return (int)this.waveList.Select (w => w.getExp).Sum ();
		}

		public IList<Master.Card> dropCards {
			get {
				// Computed on first read and cached, so waves changed afterward are not reflected.
				if (this._cards != null) {
					return this._cards;
				}

				this._cards = this.waveList.SelectMany (
					wave => wave.enemies.Where (
						e => (e.drop != null && e.drop.rewardType == (long)Drop.Type.Card))
					.Select (
					e => Master.Card.Find (e.drop.rewardId))).ToList ();
				return this._cards;
			}
		}

		private IList<Master.Card> _cards;
	}

}
