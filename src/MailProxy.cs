using System.Collections.Generic;
using Hall;

/// <summary>
/// The player's mails (the list comes in the login batch and again on each MAIL_NEW), and the
/// requests to open a mail and to take its attachments into the player's currencies and bag.
/// </summary>
public class MailProxy : Proxy
{
    public new const string NAME = "MailProxy";

    private List<MailVo> m_mails = new List<MailVo>();

    public MailProxy() : base(NAME)
    {
    }

    public void OnRecv(MailListRes res)
    {
        m_mails = res.result;
        UpdateMails();
    }

    public List<MailVo> getUnOpenMail()
    {
        return m_mails.FindAll(vo => !vo.IsOpen());
    }

    public List<MailVo> GetOpenMail()
    {
        return m_mails.FindAll(vo => vo.IsOpen());
    }

    #region 协议

    public void SendGetMailList()
    {
        NetHelper.Instance.Send<MailListRes>("mailList", null, OnRecv);
    }

    public void SendOpen(MailVo vo)
    {
        MailReq req = new MailReq();
        req.id = vo.id;
        NetHelper.Instance.Send<MailRes>("mailOpen", req, res => SetMail(res.result));
    }

    /// <summary>
    /// The attachments are shown as obtained, and the currencies and bag are fetched again.
    /// </summary>
    public void SendCollect(MailVo vo)
    {
        MailReq req = new MailReq();
        req.id = vo.id;
        NetHelper.Instance.Send<MailRes>("mailCollect", req, res =>
        {
            SetMail(res.result);
            SingletonMonoBehaviour<UIMgr>.Instance.Show<ObtainItemView>(res.result.attachments, false);
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            userProxy.SendMeImportantInfo();
        });
    }

    #endregion

    private void SetMail(MailVo mail)
    {
        int index = m_mails.FindIndex(vo => vo.id == mail.id);
        if (index >= 0)
        {
            m_mails[index] = mail;
        }
        UpdateMails();
    }

    /// <summary>
    /// The hall's mail badge and the mail screen's lists follow each change.
    /// </summary>
    private void UpdateMails()
    {
        AppFacade.Instance.SendNotification(NotiConst.VIEW_UPDATE_MAIL_TIPS);
        AppFacade.Instance.SendNotification(NotiConst.VIEW_MAIL_UPDATE_LIST);
    }
}
