/*
 * Holds the wave message master table, parsed from JSON into a static dictionary keyed by
 * waveMessageId. GetMessageGroup gathers all messages sharing one group number, the same number
 * that Wave rows carry in waveMessageGroupNo.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Master
{
    public class WaveMessage : JsonDataCollection<WaveMessage>, IndexedData, JsonSerializable
    {
        //<summary>
        //メッセージID
        //</summary>
        [JsonField]
        public long waveMessageId { get; private set; }

        //<summary>
        //登場メッセージ群No
        //</summary>
        [JsonField]
        public long waveMessageGroupNo { get; private set; }

        //<summary>
        //プレイ中に浮かべるセリフの文章
        //</summary>
        [JsonField]
        public string message { get; private set; }

        static new IDictionary<long, WaveMessage> collection;

        public WaveMessage()
        {
        }

        public long GetKey()
        {
            return waveMessageId;
        }


        //<summary>
        //mWaveup所得したJsonを渡し、解析する
        //</summary>
        public static void Load(string text)
        {
            collection = new Dictionary<long, WaveMessage>();
            Load(text, collection);
        }

        //<summary>
        //objからパラメータをParse（解析）する
        //</summary>
        public void Parse(IDictionary jsonObj)
        {
            ParseJson(jsonObj, this);
        }

        public static IList<WaveMessage> GetMessageGroup(long no)
        {
            // Returns a new list, empty when no message has that number; the collection must
            // already be loaded.
            return collection.Values.Where(m => m.waveMessageGroupNo == no).ToList();
        }
    }
}
