/*
 * Shows a building's name with its level and its remaining upgrade cost from a BuildInvestInfo
 * passed as Data, and sends the amount typed into an input field as an investment. Amounts above
 * the player's coin go through CoinLessView, whose CoinFill callback sends the same request.
 * Clicks here are not throttled.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GuildBuildInvestView : UIView
{
    public GuildBuildInvestView()
            : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_GuildLvFunds";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    Image m_imgBuild;
    TextMeshProUGUI m_txtName;
    Text m_txtUpgradeCost;
    InputField m_inputField;

    void ShowInfo()
    {
        // Data must be a BuildInvestInfo; its leftCost is shown as it is, without being
        // recomputed.
        BuildInvestInfo buildInvestInfo = Data as BuildInvestInfo;
        UIHelper.SetText(m_txtName, MultLanguageUtil.AppendStr(GuildUtil.GetBuildName(buildInvestInfo.info.typeId),
            "Lv." + buildInvestInfo.info.level));
        UIHelper.SetText(m_txtUpgradeCost, buildInvestInfo.leftCost.ToString());
    }

    void OnClickBack()
    {
        Hide();
    }

    /// <summary>
    /// The typed text is parsed as a 32-bit int; empty or non-positive amounts show a red tip and
    /// send nothing.
    /// </summary>
    void OnClickInvest()
    {
        BuildInvestInfo info = Data as BuildInvestInfo;
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        GuildProxy proxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        string inputStr = m_inputField.text;
        if (inputStr.Length <= 0)
        {
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_guild_input_coin"));
            return;
        }

        int coin = Convert.ToInt32(inputStr);
        if (coin <= 0)
        {
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_guild_build_invest_not_zero"));
            return;
        }

        if (coin <= userProxy.UserInfo.coin)
        {
            proxy.SendInvest(proxy.Gid, info.info.typeId, coin);
        }
        else
        {
            // The callback captures coin and info, so the request sent after topping up uses the
            // amount typed at click time.
            Action fill = () =>
            {
                proxy.SendInvest(proxy.Gid, info.info.typeId, coin);
            };
            SingletonMonoBehaviour<UIMgr>.Instance.Show<CoinLessView>(new CoinFill(coin, fill));
        }
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        BindWidgets();
    }

    void BindWidgets()
    {
        m_imgBuild = GoHelper.Get<Image>(transform, "img_edifice");
        m_txtName = GoHelper.Get<TextMeshProUGUI>(transform, "txt_chief_lv");
        m_txtUpgradeCost = GoHelper.Get<Text>(transform, "txt_funds_num");
        m_inputField = GoHelper.Get<InputField>(transform, "InputField");
        TButton btnBack = GoHelper.Get<TButton>(transform, "btn_back_guild");
        TButton btnInvest = GoHelper.Get<TButton>(transform, "btn_invest");

        btnBack.onClick.AddListener(OnClickBack);
        btnInvest.onClick.AddListener(OnClickInvest);
    }

    /// <summary>
    /// The texts are refreshed from Data on every activation.
    /// </summary>
    public override void Active()
    {
        base.Active();
        ShowInfo();
    }
    public override void Refresh()
    {
        base.Refresh();
    }
    public override void Hide()
    {
        base.Hide();
    }
}
