using System.Collections.Generic;

/// <summary>
/// One mail as the server sends it. openDateline and collectDateline are 0 until the mail is
/// opened and its attachments are taken.
/// </summary>
public class MailVo
{
    public MailVo() { }

    public int id { get; set; }

    public string title { get; set; }

    public string content { get; set; }

    public List<RewardVo> attachments { get; set; }

    public int createDateline { get; set; }

    public int openDateline { get; set; }

    public int collectDateline { get; set; }

    public bool IsOpen()
    {
        return openDateline > 0;
    }

    public bool IsGetattachments()
    {
        return collectDateline > 0;
    }
}

/// <summary>
/// Reply of "mailList": the player's mails, newest first.
/// </summary>
public class MailListRes
{
    public MailListRes() { }

    public List<MailVo> result { get; set; }
}

/// <summary>
/// Request body of "mailOpen" and "mailCollect"; id is the mail's.
/// </summary>
public class MailReq
{
    public MailReq() { }

    public int id { get; set; }
}

/// <summary>
/// Reply of "mailOpen" and "mailCollect": the mail as it is now.
/// </summary>
public class MailRes
{
    public MailRes() { }

    public MailVo result { get; set; }
}
