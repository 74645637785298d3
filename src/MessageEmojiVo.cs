/*
 * One row of the "message_emoji" table: id, icon, animation, sound id and localized explanation.
 */
using UnityEngine;
using System;

[Serializable]
public class MessageEmojiVo
{
    [SerializeField]
    public int id;
    [SerializeField]
    public string emoji_icon;
    [SerializeField]
    public string emoji_anim;
    [SerializeField]
    public string sfx_id;
    [SerializeField]
    public LanguageVo emoji_explain;
}
