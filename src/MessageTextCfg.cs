/*
 * Loads the "message_text" config table into a static dictionary keyed by id. It serves each
 * entry's localized text and, for the current voice setting and the speaker's sex, its sound id.
 * Init clears and refills the table and must run before any lookup; a repeated id makes
 * Dictionary.Add throw.
 */
using System.Collections.Generic;
using UnityEngine;

public class MessageTextCfg
{
    private static Dictionary<int, MessageTextVo> m_msgText = new Dictionary<int, MessageTextVo>();

    public static void Init()
    {
        m_msgText.Clear();

        List<MessageTextVo> lstMessage = MgrHelper.Cfg.LoadCfg2List<MessageTextVo>("message_text");
        foreach (MessageTextVo item in lstMessage)
        {
            m_msgText.Add(item.id, item);
        }
    }

    public static MessageTextVo GetItem(int id)
    {
        if (m_msgText.ContainsKey(id))
        {
            return m_msgText[id];
        }

        return null;
    }

    public static LanguageVo GetText(int id)
    {
        if (m_msgText.ContainsKey(id))
        {
            LanguageVo lVo = m_msgText[id].txt;
            // Builds a new LanguageVo from the entry's four strings instead of returning the
            // stored one, so edits to the result leave the table untouched. An unknown id gets a
            // default-constructed LanguageVo rather than null.
            LanguageVo newL = new LanguageVo(lVo.cn, lVo.hk, lVo.tw, lVo.en);
            return newL;
        }

        return new LanguageVo();
    }

    public static int GetSfxId(int id, int sex)
    {
        UnityEngine.Debug.LogFormat("GetSfxId id = {0}, sex = {1}", id, sex);
        if (m_msgText.ContainsKey(id))
        {
            string sfxId = string.Empty;
            // Sex 0 selects a _0_ column and any other value a _1_ column. For example, sex 1 with
            // voice Zh_HK reads sfx_id_1_hk, and a cell holding "12" yields 12.
            switch (SettingUtil.GetUseVoice())
            {
                case enVoiceType.Zh_CN:
                    sfxId = sex == 0 ? m_msgText[id].sfx_id_0_tw : m_msgText[id].sfx_id_1_tw;
                break;
                case enVoiceType.Zh_HK:
                    sfxId = sex == 0 ? m_msgText[id].sfx_id_0_hk : m_msgText[id].sfx_id_1_hk;
                break;
                case enVoiceType.Zh_TW:
                    sfxId = sex == 0 ? m_msgText[id].sfx_id_0_tw : m_msgText[id].sfx_id_1_tw;
                break;
                case enVoiceType.None:
                break;
            }

            // A voice with no column of its own (None, or the default SmartFox) or an empty cell
            // plays no sound: -1, as for an unknown id.
            int sfx;
            return int.TryParse(sfxId, out sfx) ? sfx : -1;
        }

        return -1;
    }
}
