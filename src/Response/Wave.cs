using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Response {
	/// <summary>
	/// One wave of a started mission: its master row and the enemy parties with their drops.
	/// </summary>
	public class Wave : JsonData<Wave> {
		private Master.Wave _master;

		[JsonField]
		public long waveId { get; private set; }
		[JsonField]
		public long getExp { get; private set; }

		public IList<EnemyParty> enemies { get; private set; }

		public Master.Wave master {
			get {
				if (this._master == null) {
					this._master = Master.Wave.Find (this.waveId);
				}

				return this._master;
			}
		}

		public void Parse (IDictionary jsonObj) {
			ParseJson (jsonObj, this);
			this.enemies = ((IList)jsonObj["enemyParty"]).Cast<IDictionary> ().Select (json => {
				EnemyParty enemy = new EnemyParty ();
				enemy.Parse (json);
				return enemy;
			}).ToList ();
		}

		public int GetTotalMoney () {
			return this.enemies.Sum (e => e.GetMoney ());
		}
	}
}
