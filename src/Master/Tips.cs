using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Response;

namespace Master
{
    public class Tips : JsonDataCollection<Tips>, IndexedData, JsonSerializable
    {
        [JsonField]
        public long tipsId { get; private set; }

        //<summary>
        //発動タイミング
        //0: トップ
        //1: ミッションから
        //9: インフォメーション
        //</summary>
        [JsonField]
        public long type { get; private set; }

        //<summary>
        //発動条件の指定ミッションID
        //</summary>
        [JsonField]
        public long fromMissionId { get; private set; }

        //<summary>
        //ミッション結果
        //0: クリア時
        //1: 逃亡時
        //9: 毎回
        //(type != 1 のときは 9)
        //</summary>
        [JsonField]
        public long missionResult { get; private set; }

        [JsonField]
        public long startTime { get; private set; }

        [JsonField]
        public long endTime { get; private set; }

        [JsonField]
        public string message { get; private set; }

        public static IList<Tips> nextTips;

        /// <summary>
        /// Values of type for the loading screens: 1 on the way to the menu (as the title passes),
        /// 2 on the way into a mission (3, after a mission, is passed as is). Position names the
        /// same codes.
        /// </summary>
        public class TipsKind
        {
            public const int Loading = 1;
            public const int MissionLoading = 2;
        }

        public class Position : TipsKind
        {
        }

        static IDictionary<long,Tips> collection;

        public Tips()
        {
        }

        public static void Load(string text)
        {
            collection = new Dictionary<long, Tips>();
            // Calls the base Load explicitly because this class declares its own Load with the
            // same signature.
            JsonDataCollection<Tips>.Load(text, collection);
        }

        public long GetKey()
        {
            return tipsId;
        }

        public void Parse(IDictionary jsonObj)
        {
            ParseJson(jsonObj, this);
        }

        /// <summary>
        /// Lazy filter: the time and mission checks run when the result is enumerated, and now is
        /// captured once at call time.
        /// </summary>
        public static IEnumerable<Tips> GetValidTips(int type)
        {
            long now = TimeUtil.UnixTime();
            return collection.Values.Where(t => {
                // Both bounds are exclusive, and the times are compared as Unix seconds.
                bool isValid = t.startTime < now && now < t.endTime;
                bool isSameType = t.type == type;
                // fromMissionId 0 means no mission condition; otherwise the mission must already
                // be present in the player's missions.
                bool isValidMission = t.fromMissionId == 0 || Response.Mission.all.ContainsKey(t.fromMissionId);
                return isValid && isSameType && isValidMission;
            });
        }
    }
}
