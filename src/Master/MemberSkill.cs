/*
 * Defines member skills keyed by memberSkillId, with a target element and parameter, an effect
 * with its parameter, target and range. Like LeaderSkill, it implements ISkill. Load rebuilds the
 * table from JSON text, and Parse copies one row's JsonField properties into the instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Master {
	public class MemberSkill : JsonDataCollection<MemberSkill>, ISkill, IndexedData, JsonSerializable {

		private static IDictionary<long, MemberSkill> collection;

		[JsonField] public long memberSkillId { get; private set; }
		[JsonField] public string skillName { get; private set; }
		[JsonField] public string description { get; private set; }
		[JsonField] public long targetElement { get; private set; }
		[JsonField] public long targetParam { get; private set; }
		[JsonField] public long effect { get; private set; }
		[JsonField] public long effectParam { get; private set; }
		[JsonField] public long effectTarget { get; private set; }
		[JsonField] public long effectRange { get; private set; }

		public MemberSkill() { }

		public static void Load(string text) {
			collection = new Dictionary<long, MemberSkill>();
			Load(text, collection);
		}

		public long GetKey() {
			return memberSkillId;
		}

		public void Parse(IDictionary jsonObj) {
			ParseJson(jsonObj, this);
		}
	}
}
