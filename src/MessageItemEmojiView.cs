/*
 * Sets up one emoji sticker cell. Its icon comes from MessageEmojiCfg and is drawn gray when
 * TreasureProxy says the player does not own it. Clicking an owned emoji sends the use-emoji
 * notification, which closes the message view. Clicking an unowned one only shows a tip.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MessageItemEmojiView : MonoBehaviour{
    public MessageEmojiVo Vo {
        get; set;
    }

    public void InitView() {
        var treasureProxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
        var exist = treasureProxy.HasEmoj(Vo.id);

        var icon = GoHelper.Get<Image>(transform, "img_sticker");
        icon.sprite = AtlasUtil.GetCommonImage(MessageEmojiCfg.GetIcon(Vo.id));
        icon.material = exist ? null : PathUtil.GetGrayMaterial();

        var button = transform.GetComponent<Button>();
        // exist is read once in InitView, so the handler keeps that ownership result until
        // InitView runs again.
        button.onClick.AddListener(() => {
            MgrHelper.Sound.PlayOnClick();
            if (exist) {
                AppFacade.Instance.SendNotification("VIEW_B2_TABLE_MESSAGE_USE_EMOJI", Vo.id);
            }
            else {
                TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_emoji_tips"));
            }
            
        });
    }
}
