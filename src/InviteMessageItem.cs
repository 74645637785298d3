/*
 * Holds one InviteNotice in InviteMessage for a row of invite messages. Awake runs BindWidgets,
 * and ShowInfo is the public entry for displaying the row.
 */
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InviteMessageItem : MonoBehaviour {
    Image m_imgAcatar;
    Text m_textName;
    TextMeshProUGUI m_textLv;
    Button m_btnInvite;
    Image m_imgInvite;
    Button m_btnInviteRoom;

    public InviteNotice InviteMessage {
        get; set;
    }

    public void ShowInfo() {
    }

    void BindWidgets() {
    }

    public void Awake() {
        BindWidgets();
    }
}
