/*
 * Sets up one preset chat-text cell. It shows the configured text for Vo.id, and a click plays the
 * click sound and sends the use-text notification, which closes the message view.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MessageItemTextView : MonoBehaviour {
    public MessageTextVo Vo {
        get; set;
    }

    public void InitView() {
        var text = GoHelper.Get<TextMeshProUGUI>(transform, "txt_chat2");
        UIHelper.SetText(text, MessageTextCfg.GetText(Vo.id));

        var button = transform.GetComponent<Button>();
        button.onClick.AddListener(() => {
            MgrHelper.Sound.PlayOnClick();
            AppFacade.Instance.SendNotification("VIEW_B2_TABLE_MESSAGE_USE_TEXT", Vo.id);
        });
    }
}
