/*
 * A lookup from message type to an ordered list of key names, which GFSocket.ToTable uses to label
 * the extra values of a reply. Types that are not in the table get an empty list, so only their
 * entity is kept.
 */
using System.Collections.Generic;

namespace MileZa.Net
{
    // 服务器回复的"v"列表：v[0]是消息实体，v[1..]依次是这里列出的附加值（GFSocket与服务器共用这一张表）
    internal static class GFReplyExtras
    {
        /// <summary>
        /// One shared empty array is returned for unknown types, so callers can loop over the
        /// result without a null check.
        /// </summary>
        static readonly string[] None = { };

        /// <summary>
        /// Keys are matched by position. For MSGENTITY_TYPE_SynGetMailAttachment a reply v =
        /// [entity, a, b, c] gives result = a, id = b and state = c, so the order here has to
        /// follow the order of values in the reply.
        /// </summary>
        static readonly Dictionary<MSGENTITY_TYPE, string[]> Keys = new Dictionary<MSGENTITY_TYPE, string[]>
        {
            { MSGENTITY_TYPE.MSGENTITY_TYPE_PaymoneyOK, new[] { "ext" } },
            { MSGENTITY_TYPE.MSGENTITY_TYPE_PayInfo, new[] { "ext" } },
            { MSGENTITY_TYPE.MSGENTITY_TYPE_Rank, new[] { "index" } },
            { MSGENTITY_TYPE.MSGENTITY_TYPE_SynGetMailAttachment, new[] { "result", "id", "state" } },
            { MSGENTITY_TYPE.MSGENTITY_TYPE_SynItemFreeGive, new[] { "result", "level" } },
            { MSGENTITY_TYPE.MSGENTITY_TYPE_SynSellItem, new[] { "result" } },
            { MSGENTITY_TYPE.MSGENTITY_TYPE_VerInfo, new[] { "aVer", "iVer", "iUiTag", "aUiTag" } },
            { MSGENTITY_TYPE.MSGENTITY_TYPE_SynUseInfoByMailID, new[] { "mailid", "jjhid", "nick" } },
            { MSGENTITY_TYPE.MSGENTITY_TYPE_SynAddItem, new[] { "items", "nums" } },
            { MSGENTITY_TYPE.MSGENTITY_TYPE_SynGetSMS, new[] { "result" } },
            { MSGENTITY_TYPE.MSGENTITY_TYPE_ShopBuyTest, new[] { "result", "ShopGoodID", "ChanneID", "ext" } },
            { MSGENTITY_TYPE.MSGENTITY_TYPE_SynShopLayout, new[] { "ShopID", "ShopVer" } },
            { MSGENTITY_TYPE.MSGENTITY_TYPE_SynShopGoodsData, new[] { "ShopID", "ShopVer", "ShopTag" } },
            { MSGENTITY_TYPE.MSGENTITY_TYPE_SynRedeemCode, new[] { "redeemResult" } },
            { MSGENTITY_TYPE.MSGENTITY_TYPE_SceneState, new[] { "SceneState" } },
            { MSGENTITY_TYPE.MSGENTITY_TYPE_ActSceneOverTime, new[] { "ActSceneTimes" } },
        };

        // 该类型消息的附加值键名（按顺序）
        public static string[] GetKeys(MSGENTITY_TYPE type)
        {
            string[] keys;
            if (Keys.TryGetValue(type, out keys))
            {
                // The stored array itself is returned, so a caller that writes into it changes the
                // keys used for every later reply of that type.
                return keys;
            }
            return None;
        }
    }
}
