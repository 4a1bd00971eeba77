/*
 * Defines leader skills keyed by leaderSkillId, with a target parameter, an effect with its
 * parameter and duration, and a from/to block pair. Like MemberSkill, it implements ISkill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Master {
	public class LeaderSkill : JsonDataCollection<LeaderSkill>, ISkill, IndexedData, JsonSerializable {

		private static IDictionary<long, LeaderSkill> collection;

		[JsonField] public long leaderSkillId { get; private set; }
		[JsonField] public string skillName { get; private set; }
		[JsonField] public string description { get; private set; }
		[JsonField] public long targetParam { get; private set; }
		[JsonField] public long effect { get; private set; }
		[JsonField] public long effectParam { get; private set; }
		[JsonField] public long effectTime { get; private set; }
		[JsonField] public long blockFrom { get; private set; }
		[JsonField] public long blockTo { get; private set; }

		/// <summary>
		/// blockFrom and blockTo are narrowed to int and cast to the piece type. C# accepts numbers
		/// outside the enum's named values, so an unmatched id gives an unnamed enum value rather
		/// than an error.
		/// </summary>
		public Puzzle.Piece.Type blockFromType { get { return (Puzzle.Piece.Type)(int)blockFrom;  } }
		public Puzzle.Piece.Type blockToType { get { return (Puzzle.Piece.Type)(int)blockTo; } }

		public LeaderSkill() { }

		public static void Load(string text) {
			collection = new Dictionary<long, LeaderSkill>();
			Load(text, collection);
		}

		public long GetKey() {
			return leaderSkillId;
		}

		public void Parse(IDictionary jsonObj) {
			ParseJson(jsonObj, this);
		}
	}
}
