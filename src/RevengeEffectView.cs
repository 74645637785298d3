/*
 * Plays a revenge introduction that steps through each entry of the ClassicTableRespondStatus
 * passed as Data, showing a player on the left and that entry's enemy on the right. Active resets
 * the position to the first entry, restarts the Animator and calls ShowInfo. ShowInfo fills both
 * panels, advances m_index and schedules itself again after 2.5 seconds until the list is used up.
 * After the last pair the view hides and sends VIEW_B2_TBALE_ON_START.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Game;

public class RevengeEffectView : UIView
{
    private Animator m_anim;
    private Transform m_leftTileContainer;
    private Text m_leftName;
    private Image m_leftImgVip;
    private Transform m_leftRolePan;

    private Transform m_rightTileContainer;
    private Text m_rightName;
    private Image m_rightImgVip;
    private Transform m_rightRolePan;

    /// <summary>
    /// Position in status.enemys of the pair to show next; it is incremented before the 2.5-second
    /// wait, so the completion check compares the next position with the count.
    /// </summary>
    private int m_index;

    public RevengeEffectView() : base(UIType.Normal, UIMode.HideOther, UICollider.None)
    {
        UIPath = PathUtil.GetGameUIPath("UI_Revenge");
    }

    /// <summary>
    /// Both panels use the same child names, so each lookup is scoped to its own pan_left or
    /// pan_right root.
    /// </summary>
    private void BindWidgets()
    {
        // left
        Transform pan = GoHelper.Get<Transform>(transform, "pan_left");
        m_leftTileContainer = GoHelper.Get<Transform>(pan, "img_title");
        m_leftName = GoHelper.Get<Text>(pan, "txt_name");
        m_leftImgVip = GoHelper.Get<Image>(pan, "img_bg_vip");
        m_leftRolePan = GoHelper.Get<Transform>(pan, "pan_role");

        // right
        pan = GoHelper.Get<Transform>(transform, "pan_right");
        m_rightTileContainer = GoHelper.Get<Transform>(pan, "img_title");
        m_rightName = GoHelper.Get<Text>(pan, "txt_name");
        m_rightImgVip = GoHelper.Get<Image>(pan, "img_bg_vip");
        m_rightRolePan = GoHelper.Get<Transform>(pan, "pan_role");

        m_anim = transform.GetComponent<Animator>();
    }

    private void ShowInfo()
    {
        // left
        CommonTableProxy proxy = (CommonTableProxy)AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME);
        ClassicTableRespondStatus status = (ClassicTableRespondStatus) Data;
        // Index m_index is read before any count check, so the list must hold at least one entry
        // when Active runs.
        EnemyInfo enemyInfo = status.enemys[m_index];
        TablePlayerInfo player = proxy.GetPlayerInfoByUid(enemyInfo.uid);
        
        // name
        UIHelper.SetText(m_leftName, player.profile.name);
        // vip
        m_leftImgVip.gameObject.SetActive(player.profile.vip);
        // title
        GoHelper.ClearChild(m_leftTileContainer);
        // A title object is only created for a positive title id; with zero the container stays
        // empty after the clear above.
        if (player.profile.title > 0)
        {
            GameObject titleObj = PathUtil.GetTitleGo(TitleCfg.GetImgName(player.profile.title));
            titleObj.transform.SetParent(m_leftTileContainer);
            titleObj.transform.localPosition = Vector3.one;
            titleObj.transform.localScale = Vector3.one;
        }
        // role
        GoHelper.ClearChild(m_leftRolePan);
        // The panel was just cleared, so each loop step leaves exactly one role object in it
        // instead of stacking them.
        GameObject roleObj = PathUtil.GetRole(RoleCfg.GetRole(player.profile.role).animator);
        roleObj.transform.SetParent(m_leftRolePan);
        roleObj.transform.localPosition = Vector3.zero;
        roleObj.transform.localScale = Vector3.one;

        // right
        TablePlayerInfo enemy = proxy.GetPlayerInfoByUid(enemyInfo.enemyUid);
        
        // name
        UIHelper.SetText(m_rightName, enemy.profile.name);
        // vip
        m_rightImgVip.gameObject.SetActive(enemy.profile.vip);
        // title
        GoHelper.ClearChild(m_rightTileContainer);
        if (enemy.profile.title > 0)
        {
            GameObject titleObj = PathUtil.GetTitleGo(TitleCfg.GetImgName(enemy.profile.title));
            titleObj.transform.SetParent(m_rightTileContainer);
            titleObj.transform.localPosition = Vector3.one;
            titleObj.transform.localScale = Vector3.one;
        }
        // role
        GoHelper.ClearChild(m_rightRolePan);
        roleObj = PathUtil.GetRole(RoleCfg.GetRole(enemy.profile.role).animator);
        roleObj.transform.SetParent(m_rightRolePan);
        roleObj.transform.localPosition = Vector3.zero;
        roleObj.transform.localScale = Vector3.one;

        // With two entries, Active shows index 0 and sets m_index to 1; after 2.5 s, 1 < 2 shows
        // index 1 and sets 2; after the next 2.5 s, 2 >= 2 hides the view and sends the
        // notification.
        m_index++;
        // loop
        Sequence seq = DOTween.Sequence();
        seq.PrependInterval(2.5f);
        seq.OnComplete(() =>
        {
            if (m_index >= status.enemys.Count)
            {
                Hide();
                // chang view
                AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TBALE_ON_START);
            }
            else
            {
                m_anim.Play("Anim_Revenge", -1, 0);
                // Update(0) evaluates the Animator at once, so the restart from normalized time 0
                // takes effect before the next pair is filled in.
                m_anim.Update(0);
                ShowInfo();
            }
        });
    }

    #region 逻辑接口

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        BindWidgets();
    }
        
    public override void Active()
    {
        base.Active();
        // Resetting here lets the view be shown again and replay from the first entry.
        m_index = 0;
        m_anim.Play("Anim_Revenge", -1, 0);
        m_anim.Update(0);
        ShowInfo();
    }

    public override void Hide()
    {
        base.Hide();
    }

    #endregion
}
