/*
 * Holds the piece weights for each wave block. Parse turns the columns blockId1 to blockId15 into
 * running totals. RandomSelect draws a number within the grand total and returns the Piece.Type
 * whose numeric value is the index of the column it falls in.
 */
using System.Collections;
using System.Collections.Generic;
using Puzzle;

namespace Master
{
    public class WaveBlock : JsonDataCollection<WaveBlock>, IndexedData, JsonSerializable
    {
        //<summary>
        //ブロックID
        //</summary>
        [JsonField]
        public long waveBlockId { get; private set; }

        static IDictionary<long, WaveBlock> collection;

        //<summary>
        //累積ウェイト値
        //</summary>
        public IList<KeyValuePair<int,int>> cumWeight;

        public WaveBlock()
        {
            cumWeight = new List<KeyValuePair<int, int>>();
        }

        //<summary>
        //キーを得る
        //</summary>
        public long GetKey()
        {
            return waveBlockId;
        }

        //<summary>
        //mWaveBlock から配列を切り出したJsonを渡し、解析する
        //</summary>
        public static new void Load(string text)
        {
            collection = new Dictionary<long, WaveBlock>();
            Load(text, collection);
        }

        //<summary>
        //objからパラメータをParse（解析）する
        //</summary>
        public void Parse(IDictionary jsonObj)
        {
            ParseJson(jsonObj, this);
            cumWeight.Clear();
            int cum = 0;
            // Each of the fifteen keys must be present as a long for the cast. Weights of zero or
            // less are skipped, so weights 5, 0 and 3 give (1,5) and (3,8).
            for (var i = 1; i <= 15; ++i) {
                var weight = (int)(long)jsonObj[string.Format("blockId{0}", i)];
                if (weight <= 0) {
                    continue;
                }
                cum += weight;
                cumWeight.Add(new KeyValuePair<int, int>(i, cum));
            }
        }

        public Piece.Type RandomSelect()
        {
            // Needs at least one positive weight, because an empty cumWeight cannot be indexed.
            // Range excludes its maximum, so in the example r is 0 to 7: 0 to 4 picks type 1 and 5
            // to 7 picks type 3.
            var maxCum = cumWeight[cumWeight.Count - 1].Value;
            var r = UnityEngine.Random.Range(0, maxCum);

            foreach(var pair in cumWeight) {
                if (r < pair.Value) {
                    return (Piece.Type)pair.Key;
                }
            }
            UnityEngine.Debug.LogError("Weight is Invalid");
            return Piece.Type.Heal;
        }
    }
}
