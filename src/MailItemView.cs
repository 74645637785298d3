using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the mail lists: title, date, and the mark of attachments still to take.
/// </summary>
public class MailItemView : MonoBehaviour
{
    public MailVo Vo { get; set; }

    public void SetData()
    {
        UIHelper.SetText(GoHelper.Get<Text>(transform, "txt_name"), Vo.title);
        UIHelper.SetText(GoHelper.Get<Text>(transform, "txt_time"), TimeHelper.Timestamp2MialTime(Vo.createDateline));
        GoHelper.Get<Transform>(transform, "img_attachment").gameObject.SetActive(Vo.attachments.Count > 0 && !Vo.IsGetattachments());
    }
}
