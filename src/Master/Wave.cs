/*
 * Holds the wave master table, parsed from JSON into a static dictionary keyed by waveId. Each
 * wave names a WaveBlock by waveBlockId and a message group number. The waveBlock property
 * resolves the block on first read and caches it in _waveBlock.
 */
using System.Collections;
using System.Collections.Generic;

namespace Master
{
    public class Wave : JsonDataCollection<Wave>, IndexedData, JsonSerializable
    {
        //<summary>
        //ウェーブID
        //</summary>
        [JsonField]
        public long waveId { get; private set; }

        //<summary>
        //ブロックID
        //</summary>
        [JsonField]
        public long waveBlockId { get; private set; }

        //<summary>
        //登場メッセージ群No
        //</summary>
        [JsonField]
        public long waveMessageGroupNo { get; private set; }


        public WaveBlock _waveBlock;

        static IDictionary<long, Wave> collection;

        public Wave()
        {
        }

        public long GetKey()
        {
            return waveId;
        }


        //<summary>
        //mWaveから一行を切り出したJsonを渡し、解析する
        //</summary>
        public static void Load(string text)
        {
            collection = new Dictionary<long, Wave>();
            Load(text, collection);
        }

        //<summary>
        //objからパラメータをParse（解析）する
        //</summary>
        public void Parse(IDictionary jsonObj)
        {
            ParseJson(jsonObj, this);
        }

        //<summary>
        //指定したwaveBlockIdに対応したブロック情報を取る
        //</summary>
        public WaveBlock waveBlock {
            get {
                // Looks the block up in the WaveBlock table, so that table must be loaded first. A
                // null result is stored as null, so the next read tries the lookup again.
                return _waveBlock ?? (_waveBlock = JsonDataCollection<WaveBlock>.Find(waveBlockId));
            }
        }
    }
    

}
