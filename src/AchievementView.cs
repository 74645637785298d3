/*
 * Achievement panel. The constructor registers AchevementCommand, and Awake sends the command
 * notification with this view, which creates and registers AchievementMediator before widget
 * lookup. Active pops up the content and sends "view_achievement_init", the only trigger for the
 * first draw. Rows are cloned from a template and cached by achievement id.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Hall;

/// <summary>
/// 用于接收组件
/// AchievementMediator.cs 用来处理操作这个视图
/// View 一定要注册command AchevementCommand.cs
/// </summary>
public class AchievementView : UIView
{
    private ScrollRect m_scrollRect;
    private Transform m_achievementContent;
    private Transform m_itemTemplate;
    /// <summary>
    /// Rows are only added, never removed here, so they persist across hide and show.
    /// </summary>
    private Dictionary<int, AchievementItemView> m_achievement = new Dictionary<int, AchievementItemView>();

    public AchievementView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = UIConst.Achievement;
        UIPath = PathUtil.GetUIPath(UIName);
        // Registration must happen before Awake sends "command_achievementView", or no mediator is
        // created.
        AppFacade.Instance.RegisterCommand("command_achievementView", typeof(AchevementCommand));
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        AppFacade.Instance.SendNotification("command_achievementView", this);

        m_scrollRect = GoHelper.Get<ScrollRect>(this.transform, "sv_achic");
        m_achievementContent = GoHelper.Get<Transform>(m_scrollRect.transform, "achic_content");
        m_itemTemplate = GoHelper.Get<Transform>(m_achievementContent, "achic_item");
        m_itemTemplate.gameObject.SetActive(false);
        // The template is moved out before ClearChild empties the content, so it survives as the
        // clone source.
        m_itemTemplate.SetParent(varBridge.ViewTemplateRoot);
        GoHelper.ClearChild(m_achievementContent);
    }

    public override void Active()
    {
        base.Active();
        PopupHelper.Popup(this, this.transform.Find("pan_content"), true);
        AppFacade.Instance.SendNotification("view_achievement_init");
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        PopupHelper.Fade(this, transform.Find("pan_content"), () => {
            // Base hide runs only when the fade callback fires.
            base.Hide();
        });
    }

    /// <summary>
    /// 重置列表视图位置 - 1
    /// </summary>
    public void ResetAchievementItemPostion()
    {
        if (m_scrollRect != null)
        {
            // In Unity's ScrollRect, a value of 1 scrolls to the top.
            this.m_scrollRect.verticalNormalizedPosition = 1;
        }
    }

    /// <summary>
    /// 服务器相关接口
    /// 创建成好视图 - 2
    /// </summary>
    public AchievementItemView CreateAchievementItem(int achievementId)
    {
        // An existing row is returned, and BindWidgets is not repeated on it.
        if (m_achievement.ContainsKey(achievementId))
        {
            return m_achievement[achievementId];
        }
        var achievementItem = Transform.Instantiate(m_itemTemplate);
        achievementItem.gameObject.SetActive(true);
        achievementItem.SetParent(m_achievementContent);
        achievementItem.localScale = Vector3.one;
        var itemView = achievementItem.gameObject.AddComponent<AchievementItemView>();
        itemView.BindWidgets();
        m_achievement.Add(achievementId, itemView);
        return itemView;
    }

}
