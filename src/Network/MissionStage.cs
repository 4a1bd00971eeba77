/*
 * Identifies a mission by chapter, mission and kind, both as public fields and as three parameters
 * added at construction. Serialize writes the fields as a JSON object and Parse reads them back;
 * Parse sets only the fields, so the parameter elements keep their constructor values.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MissionStage : DefaultParam
	{
		public long chapterId;
		public long missionId;
		public long missionKind;

		public MissionStage(long chapterId, long missionId, long missionKind)
		{
			this.chapterId = chapterId;
			this.missionId = missionId;
			this.missionKind = missionKind;

			param.Add(new StringParam<long>("chapterId", chapterId));
			param.Add(new StringParam<long>("missionId", missionId));
			param.Add(new StringParam<long>("missionKind", missionKind));
		}

		public string Serialize()
		{
			var d = new Dictionary<string, long>
			{
				{"chapterId", chapterId }, 
				{"missionId", missionId}, 
				{"missionKind", missionKind}
			};
			return MiniJSON.Json.Serialize(d);
		}

		public void Parse(IDictionary json)
		{
			chapterId = (long)json["chapterId"];
			missionId = (long)json["missionId"];
			missionKind = (long)json["missionKind"];
		}
	}
}
