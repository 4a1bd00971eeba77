/*
 * Holds enemy definitions keyed by enemyId and, while parsing, derives a prefab name and an
 * optional color texture path from graphicId.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Master {
	public class Enemy : JsonDataCollection<Enemy>, IndexedData, JsonSerializable {

		private static IDictionary<long, Enemy> collection;

		[JsonField] public long enemyId { get; private set; }
		[JsonField] public string graphicId { get; private set; }
		[JsonField] public string enemyName { get; private set; }

		public string prefabName { get; private set; }
		public string colorTexture { get; private set; }

		public Enemy () { }

		public static void Load(string text) {
			collection = new Dictionary<long, Enemy>();
			Load(text, collection);
		}

		public long GetKey() {
			return enemyId;
		}

		public void Parse(IDictionary jsonObj) {
			JsonData<Enemy>.ParseJson(jsonObj, this);
			// graphicId is split on '/', so "Hobber2/red" gives prefab "Hobber2" and texture
			// "Textures/Hobber/red". For the six listed prefab names a second segment must exist
			// or split[1] throws. Every other prefab gets an empty texture path.
			var split = graphicId.Split('/');
			prefabName = split[0];
			switch(prefabName) {
			case "Hobber1":
			case "Hobber2":
			case "Hobber3":
				colorTexture = string.Format("Textures/Hobber/{0}", split[1]);
				break;
			case "Code4A1":
			case "Code4A2":
			case "Code4A3":
				colorTexture = string.Format("Textures/Code4A/{0}", split[1]);
				break;
			default:
				colorTexture = string.Empty;
				break;
			}
		}
	}
}
