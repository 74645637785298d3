/*
 * Drives MessageView's emoji and text tabs. A tab notification records the tab, resets the view
 * for it and fills it with items. Using any emoji or text item closes the view. All notifications
 * are ignored while the view is inactive.
 */
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MessageViewMediator : Mediator {
    public new const string NAME = "ShowStickerMediator";

    public MessageViewMediator(MessageView mainView) : base(NAME, mainView) { }

    MessageView View {
        get { return (MessageView)ViewComponent; }
    }

    public override void OnRegister() {
        base.OnRegister();
       

    }

    public override IList<string> ListNotificationInterests() {
        IList<string> list = new List<string>();
        list.Add("VIEW_B2_TABLE_MESSAGE_TAB");
        list.Add("VIEW_B2_TABLE_MESSAGE_USE_EMOJI");
        list.Add("VIEW_B2_TABLE_MESSAGE_USE_TEXT");
        return list;
    }

    public override void HandleNotification(INotification noti) {
        if (!View.isActive()) {
            return;
        }
        switch (noti.Name) {
            case "VIEW_B2_TABLE_MESSAGE_TAB":
                // The body must be an enMessageTab value, or this cast throws.
                OnTabeView((enMessageTab)noti.Body);
                break;
            case "VIEW_B2_TABLE_MESSAGE_USE_EMOJI":
            case "VIEW_B2_TABLE_MESSAGE_USE_TEXT":
                OnClose();
                break;
        }
    }

   
    void OnTabeView(enMessageTab tab) {
        // The tab is stored on the view before SetDefaultView and item creation, so both see the
        // new selection.
        View.Tab = tab;
        View.SetDefaultView(tab);

        // Any tab other than Emoj is handled as the text tab.
        if (tab == enMessageTab.Emoj) {
            OnEmjoinTabView();
        } else {
            OnTextTabView();
        }
    }

    void OnEmjoinTabView() {
        var servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        var messageCfg = servProxy.Cfg.Game.messages;
        // Emoji items come from MessageEmojiCfg, while text items come from the predefined
        // messages in the server config.
        View.CreateEmjoinItems(MessageEmojiCfg.GetData());
    }

    void OnTextTabView() {
        var servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        var messageCfg = servProxy.Cfg.Game.messages;
        View.CreateTextItems(messageCfg.predefineMessage);
    }

    void OnClose() {
        Debug.Log("OnClose");
        View.Hide();
    }
}
