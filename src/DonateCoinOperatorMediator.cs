/*
 * Mediates the donate-coin operator view through three notifications, all of which are ignored
 * while the view is inactive. The set-data notification shows the player's coin from UserProxy.
 * The donate request forwards an amount to DonateProxy.SendDonate, and the donate response hides
 * the view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DonateCoinOperatorMediator : Mediator {
    public const string NAME = "DonateCoinOperatorMediator";

    public DonateCoinOperatorMediator(DonateCoinOperatorView view) : base(NAME, view) {
    }

    private DonateCoinOperatorView View {
        get { return (DonateCoinOperatorView) this.ViewComponent; }
    }

    public override void OnRegister() {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests() {
        IList<string> retList = new List<string>();
        retList.Add("DONATE_COIN_OPERATOR_VIEW_SET_DATA");
        retList.Add("DONATE_COIN_DONATE_REQ");
        retList.Add("DONATE_COIN_DONATE_RES");
        return retList;
    }

    public override void HandleNotification(INotification noti) {
        // Every notification is dropped while the view is inactive, including the donate response
        // that would hide it.
        if (!View.isActive()) {
            return;
        }

        switch (noti.Name) {
            case "DONATE_COIN_OPERATOR_VIEW_SET_DATA":
                SetData();
                break;
            case "DONATE_COIN_DONATE_REQ":
                // The body must be a boxed int; any other type makes this cast throw.
                SendDonate((int) noti.Body);
                break;
            case "DONATE_COIN_DONATE_RES":
                Hide();
                break;
        }
    }

    private void SetData() {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        int coin = userProxy.UserInfo.coin;
        View.SetPlayerCoin(coin);
        // The same coin value feeds both the player display and the coin info setter.
        View.SetCoinInfo(coin);
    }

    private void SendDonate(int coin) {
        DonateProxy donateProxy = AppFacade.Instance.RetrieveProxy(DonateProxy.NAME) as DonateProxy;
        donateProxy.SendDonate(coin);
    }

    private void Hide() {
        View.Hide();
    }
}
