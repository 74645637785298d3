/*
 * One "message_text" row: id, localized text, and a sound-id string per sex and voice.
 */
using UnityEngine;
using System;

[Serializable]
public class MessageTextVo
{
    [SerializeField]
    public int id;
    [SerializeField]
    public LanguageVo txt;
    [SerializeField]
    public string sfx_id_0_hk;
    [SerializeField]
    public string sfx_id_1_hk;
    [SerializeField]
    public string sfx_id_0_tw;
    [SerializeField]
    public string sfx_id_1_tw;
}
