/*
 * Stores chapter rows keyed by chapterId, each with a name, mission kind, background and list
 * icon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Master {
	public class Chapter : JsonDataCollection<Chapter>, IndexedData, JsonSerializable {

		private static IDictionary<long, Chapter> collection;

		[JsonField] public long chapterId { get; private set; }
		[JsonField] public long missionKind { get; private set; }
		[JsonField] public string chapterName { get; private set; }
		[JsonField] public long background { get; private set; }
		[JsonField] public string listIcon { get; private set; }
		/// <summary>
		/// Nothing is stored here: each read calls Mission.FindByChapterId again, so the result
		/// reflects whatever Mission table is loaded at that moment.
		/// </summary>
		public IList<Mission> missions { get { return Mission.FindByChapterId(chapterId); } }

		public Chapter () {}

		public static void Load(string text) {
			collection = new Dictionary<long, Chapter>();
			Load(text, collection);
		}

		public long GetKey() {
			return chapterId;
		}

		public void Parse(IDictionary jsonObj) {
			ParseJson(jsonObj, this);
		}
	}
}
