/*
 * Holds a chapter's server data with its missions and master record, and keeps the parsed normal
 * and special chapter lists in static fields shared by all callers. Parse fills either a full
 * mission list or a single mission, and AppendNewMission merges a newly reported chapter into
 * normals.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Response {
	public class Chapter : JsonData<Chapter> {
		public static IList<Chapter> normals;
		public static IList<Chapter> specials;

		[JsonField]
		public long chapterId { get; private set; }
		[JsonField]
		public long startTime { get; private set; }
		[JsonField]
		public long endTime { get; private set; }

		public IList<Mission> missions;

		public Master.Chapter master { get; private set; }

		public enum ProgressType {
			UnKnown = 0,
			Boss = 1,
			Clear = 2
		}

		public static IList<Chapter> ParseList (IList jsonObj) {
			return jsonObj.Cast<IDictionary> ().Select (json => {
				Chapter chapter = new Chapter ();
				chapter.Parse (json);
				return chapter;
			}).ToList ();
		}

		public void Parse (IDictionary jsonObj, bool isList=true) {
			ParseJson (jsonObj, this);
			this.master = Master.Chapter.Find (chapterId);
			if (isList) {
				var jsonList = (IList)jsonObj ["missionList"];
				missions = jsonList.Cast<IDictionary> ().Select (json => {
					Mission mission = new Mission ();
					mission.Parse (json);
					return mission;
				}).ToList ();
			} else {
				var json = (IDictionary)jsonObj ["mission"];
				Mission mission = new Mission ();
				mission.Parse (json);
				missions = new List<Mission> { mission };
			}
		}

		public bool Equals (Chapter obj) {
			return chapterId == obj.chapterId;
		}

		/// <summary>
		/// With missionKind 1, progress is UnKnown until the response holds as many missions as the
		/// master; then it is Clear if the last mission is cleared, else Boss. Example: 5 of 5 with
		/// the last cleared gives Clear; 4 of 5 gives UnKnown.
		/// </summary>
		public ProgressType GetProgress () {
			if (this.master.missionKind == 1) {
				return this.master.missions.Count != this.missions.Count ? ProgressType.UnKnown : (this.missions.Last().clearFlg ? ProgressType.Clear : ProgressType.Boss);
			}

			return ProgressType.Boss;
		}

		/// <summary>
		/// Both ends are exclusive.
		/// </summary>
		public bool CanEnter () {
			var now = TimeUtil.UnixTime ();

			return (startTime < now) && (now < endTime);
		}

		/// <summary>
		/// normals must already be set; a chapter with the same id gets the new missions appended,
		/// otherwise the chapter itself is added.
		/// </summary>
		public static void AppendNewMission (Chapter chapter) {
			if (chapter == null) {
				return;
			}

			var ch = normals.FirstOrDefault (c => c.chapterId == chapter.chapterId);
			if (ch == null) {
				normals.Add (chapter);
			} else {
				ch.missions = ch.missions.Concat (chapter.missions).ToList ();
			}
		}
	}
}
