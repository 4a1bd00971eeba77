using System.Collections;
using System.Collections.Generic;

namespace Master
{
    public class ShopStone : JsonDataCollection<ShopStone>, IndexedData, JsonSerializable
    {

        //<summary>
        //石ショップ一覧ID
        //</summary>
        [JsonField]
        public long shopStoneId { get; private set; }

        //<summary>
        //デバイス区分
        //0: 共通
        //1: iPhone
        //2: Android
        //9: その他
        //</summary>
        [JsonField]
        public long deviceKind { get; private set; }

        //<summary>
        //製品ID
        //[デバイス区分]_stone_[通し番号]
        //ex. "0_stone_30"
        //</summary>
        [JsonField]
        public string productId { get; private set; }

        //<summary>
        //画像ID
        //1: 石ショップ選択画面_石購入
        //2: 石ショップ選択画面_チャージ購入
        //</summary>
        [JsonField]
        public long graphicId { get; private set; }

        //<summary>
        //販売石数
        //価格を設定する前に参照
        //</summary>
        [JsonField]
        public long saleStoneNum { get; private set; }

        //<summary>
        //価格
        //税込表示
        //</summary>
        [JsonField]
        public long price { get; private set; }

        //<summary>
        //購入制限上限数
        //m_shop_campaign の campaignPurchaseLimit と同値でも可
        //</summary>
        [JsonField]
        public long purchaseLimitNum { get; private set; }

        //<summary>
        //アイテム名
        //</summary>
        [JsonField]
        public string itemName { get; private set; }

        //<summary>
        //説明文
        //</summary>
        [JsonField]
        public string description { get; private set; }

        //<summary>
        //ソート順
        //</summary>
        [JsonField]
        public long sort { get; private set; }

        /// <summary>
        /// Hides the base collection, so Find calls routed through the base type may not see this
        /// table.
        /// </summary>
        static new IDictionary<long, ShopStone> collection;

        public ShopStone()
        {
        }

        /// <summary>
        /// Replaces the whole table on each call; earlier instances obtained from Find are not
        /// updated.
        /// </summary>
        public static new void Load(string text)
        {
            collection = new Dictionary<long, ShopStone>();
            Load(text, collection);
        }

        public void Parse(IDictionary jsonObj)
        {
            ParseJson(jsonObj, this);
        }

        /// <summary>
        /// Purchase lists look items up by this id through Find.
        /// </summary>
        new public long GetKey()
        {
            return shopStoneId;
        }
    }
}
