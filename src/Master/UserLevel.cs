/*
 * Holds the user level master table, loaded from JSON into a SortedList keyed by level, so entries
 * stay in ascending level order. GetLevelFromAccumulateExp maps total experience to the highest
 * level whose accumulateExp threshold it reaches.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace Master
{
    public class UserLevel : JsonDataCollection<UserLevel>, IndexedData, JsonSerializable
    {
        //<summary>
        //レベル
        //</summary>
        [JsonField]
        public long level { get; private set; }

        //<summary>
        //レベルアップに必要な経験値
        //</summary>
        [JsonField]
        public long necessaryExp { get; private set; }

        //<summary>
        //累積経験値
        //</summary>
        [JsonField]
        public long accumulateExp { get; private set; }

        //<summary>
        //最大フォロー可能数(戦いのお供の数)
        //</summary>
        [JsonField]
        public long maxFollowNum { get; private set; }

        //<summary>
        //最大コスト
        //</summary>
        [JsonField]
        public long maxCostNum { get; private set; }

        //<summary>
        //最大スタミナ
        //</summary>
        [JsonField]
        public long maxStaminaNum { get; private set; }

        /// <summary>
        /// Ordering by level key is what lets Last pick the highest matching level.
        /// </summary>
        static SortedList<long,UserLevel> collection;

        public UserLevel()
        {
        }

        //<summary>
        //MユーザーレベルからJSON文字列を渡し、静的なコレクションを初期化する
        //</summary>
        public static void Load(string text)
        {
            collection = new SortedList<long,UserLevel>();
            JsonDataCollection<UserLevel>.Load(text, collection);
        }

        //<summary>
        //objからパラメータをParse（解析）する
        //</summary>
        public void Parse(IDictionary jsonObj)
        {
            ParseJson(jsonObj, this);
        }

        //<summary>
        //キーを得る
        //</summary>
        public long GetKey()
        {
            return this.level;
        }

        //<summary>
        //累積経験値量から、UserLevelを取得する
        //</summary>
        public static UserLevel GetLevelFromAccumulateExp(long exp)
        {
            // With levels 1, 2 and 3 at accumulateExp 0, 100 and 250, an exp of 180 matches levels
            // 1 and 2, so level 2 is returned. This assumes accumulateExp rises with level. If no
            // level matches, Enumerable.Last throws InvalidOperationException.
            return collection.Last(pair => pair.Value.accumulateExp <= exp).Value;
        }
    }
}
