/*
 * Loads the "message_emoji" config table into a static dictionary keyed by id and answers lookups
 * by id. Init must run first; until then, and for unknown ids, lookups return null or an empty
 * string. Init clears the table before refilling it, so a second call reloads the table rather
 * than appending to it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MessageEmojiCfg
{
    private static Dictionary<int, MessageEmojiVo> m_msgEmoji = new Dictionary<int, MessageEmojiVo>();

    public static void Init()
    {
        m_msgEmoji.Clear();

        List<MessageEmojiVo> lstMessage = MgrHelper.Cfg.LoadCfg2List<MessageEmojiVo>("message_emoji");
        foreach (MessageEmojiVo item in lstMessage)
        {
            // Dictionary.Add throws on a repeated id, so a duplicate row stops loading partway
            // through the table.
            m_msgEmoji.Add(item.id, item);
        }
    }

    public static Dictionary<int, MessageEmojiVo> GetData()
    {
        // Returns the live table, not a copy, so changes made by the caller alter what every
        // lookup sees.
        return m_msgEmoji;
    }

    public static MessageEmojiVo GetItem(int id)
    {
        if (m_msgEmoji.ContainsKey(id))
        {
            return m_msgEmoji[id];
        }

        return null;
    }

    public static string GetIcon(int id)
    {
        if (m_msgEmoji.ContainsKey(id))
        {
            // All four checked languages return the same field; any other language falls through
            // to an empty string.
            if (SettingUtil.GetLang() == enLang.EN) return m_msgEmoji[id].emoji_icon;
            if (SettingUtil.GetLang() == enLang.Zh_CN) return m_msgEmoji[id].emoji_icon;
            if (SettingUtil.GetLang() == enLang.Zh_TW) return m_msgEmoji[id].emoji_icon;
            if (SettingUtil.GetLang() == enLang.Zh_HK) return m_msgEmoji[id].emoji_icon;
        }

        return string.Empty;
    }

    public static string GetAnim(int id)
    {
        if (m_msgEmoji.ContainsKey(id))
        {
            if (SettingUtil.GetLang() == enLang.EN) return m_msgEmoji[id].emoji_anim;
            if (SettingUtil.GetLang() == enLang.Zh_CN) return m_msgEmoji[id].emoji_anim;
            if (SettingUtil.GetLang() == enLang.Zh_TW) return m_msgEmoji[id].emoji_anim;
            if (SettingUtil.GetLang() == enLang.Zh_HK) return m_msgEmoji[id].emoji_anim;
        }

        return string.Empty;
    }

    public static string GetSfxId(int id)
    {
        if (m_msgEmoji.ContainsKey(id))
        {
            return m_msgEmoji[id].sfx_id;
        }

        return string.Empty;
    }

}
