/*
 * Holds four combat stats and adds them field by field; the copy constructor and + both build new
 * instances, so the operands are left unchanged.
 */
using UnityEngine;

namespace Puzzle {
	[System.Serializable]
	public class BattleStatus{
		public BattleStatus():this(0,0,0,0){
		}
		public BattleStatus(BattleStatus o):this(o.atk,o.def,o.recovery,o.hp){
		}
		public BattleStatus(int atk,int def,int recovery,int hp){
			this.atk = atk;
			this.def = def;
			this.recovery = recovery;
			this.hp = hp;
		}
		public int atk{get;set;}
		public int def{get;set;}
		public int recovery{get;set;}
		public int hp{get;set;}
		/// <summary>
		/// Plain int addition per field, e.g. atk 10 plus atk 5 gives atk 15.
		/// </summary>
		public static BattleStatus operator +(BattleStatus a,BattleStatus b){
			return new BattleStatus(
					a.atk + b.atk,
					a.def + b.def,
					a.recovery + b.recovery,
					a.hp + b.hp
			);
		}
	}
}
