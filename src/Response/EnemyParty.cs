/*
 * Parses an enemy party and its optional drop, resolving the master record on demand; money counts
 * only coin drops.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Response {
	public class EnemyParty : JsonData<EnemyParty> {
		private Master.EnemyParty _master;

		[JsonField]
		public long enemyPartyId { get; private set; }

		/// <summary>
		/// Looked up on first read and cached; a null result is looked up again on the next read.
		/// </summary>
		public Master.EnemyParty master {
			get {
				if (this._master == null) {
					this._master = Master.EnemyParty.Find (this.enemyPartyId);
				}

				return this._master;
			}
		}

		public void Parse (IDictionary jsonObj) {
			ParseJson (jsonObj, this);
			var dropJson = (IDictionary)jsonObj["drop"];
			// With no drop object, drop stays null and GetMoney returns 0.
			if (dropJson != null) {
				this.drop = new Drop ();
				this.drop.Parse (dropJson);
			}
		}

		public Drop drop { get; private set; }

		public int GetMoney() {
			return drop == null ? 0 : drop.GetMoney();
		}
	}

	public class Drop : JsonData<Drop> {
		public enum Type {
			Card = 1,
			Coin = 3
		}

		[JsonField]
		public long rewardType { get; private set; }
		[JsonField]
		public long rewardId { get; private set; }
		[JsonField]
		public long rewardNum { get; private set; }

			
		public void Parse (IDictionary jsonObj) {
			ParseJson (jsonObj, this);
		}

		public Type type {
			get {
				return (Type)rewardType;
			}
		}

		public int GetMoney() {
			// Example: a coin drop with rewardNum 50 yields 50, a card drop yields 0.
			return type == Type.Coin ? (int)rewardNum : 0;
		}
	}
}
