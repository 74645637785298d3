using System.Collections.Generic;
using Hall;

/// <summary>
/// Answers the mail screen: fills its read and unread lists from MailProxy, opens a mail once it
/// is looked at and takes its attachments.
/// </summary>
public class MailMediator : Mediator, IMediator
{
    public new const string NAME = "MailMediator";

    public MailMediator(MailView mainView) : base(NAME, mainView) { }

    private MailView View
    {
        get { return (MailView)ViewComponent; }
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add(NotiConst.VIEW_MAIL_INIT);
        list.Add(NotiConst.VIEW_MAIL_UPDATE_LIST);
        list.Add(NotiConst.VIEW_MAIL_SEND_OPEN);
        list.Add(NotiConst.VIEW_MAIL_GET_ATTACHMENTS);
        list.Add(NotiConst.VIEW_MAIL_TAB_CHANGE);
        return list;
    }

    public override void HandleNotification(INotification noti)
    {
        // Nothing is drawn while the screen is hidden; its next VIEW_MAIL_INIT fills it again.
        if (!View.isActive())
        {
            return;
        }

        MailProxy mailProxy = AppFacade.Instance.RetrieveProxy(MailProxy.NAME) as MailProxy;
        switch (noti.Name)
        {
            case NotiConst.VIEW_MAIL_INIT:
                UpdateList();
                View.UpdateData_UpdateToggle();
                break;
            case NotiConst.VIEW_MAIL_UPDATE_LIST:
                UpdateList();
                break;
            case NotiConst.VIEW_MAIL_SEND_OPEN:
                MailVo vo = (MailVo)noti.Body;
                if (!vo.IsOpen())
                {
                    mailProxy.SendOpen(vo);
                }
                break;
            case NotiConst.VIEW_MAIL_GET_ATTACHMENTS:
                mailProxy.SendCollect((MailVo)noti.Body);
                break;
            case NotiConst.VIEW_MAIL_TAB_CHANGE:
                View.CheckEmptyTips((enMailTab)noti.Body);
                break;
        }
    }

    private void UpdateList()
    {
        MailProxy mailProxy = AppFacade.Instance.RetrieveProxy(MailProxy.NAME) as MailProxy;
        View.UpdateData_MailList(mailProxy.GetOpenMail(), mailProxy.getUnOpenMail());
    }
}
