/*
 * Forwards treasure notifications to TreasureView and paces the result animations. Notifications
 * are dropped while the view is inactive. Upgrade results wait on a DOTween delay and, where
 * needed, an extra hold measured from the view's last action time. They then play the success or
 * fail animation and resend VIEW_TREASURE_LIST, which comes back here to redraw the current info.
 * m_seq2 is shared by both upgrade handlers, so a newer result cancels the pending one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TreasureMediator : Mediator
{
    public new const string NAME = "TreasureMediator";

    /// <summary>
    /// Pending delayed animation from PlayAni. Replacing it kills the previous one, so only the
    /// latest delayed animation plays.
    /// </summary>
    Sequence m_seq;
    /// <summary>
    /// Shared by SophRes and SophLvRes, so only the most recent upgrade result finishes its delayed
    /// callback.
    /// </summary>
    Sequence m_seq2;

    public TreasureMediator(TreasureView view)
        : base(NAME, view)
    {

    }

    private TreasureView View
    {
        get
        {
            return (TreasureView)ViewComponent;
        }
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> result = new List<string>();
        result.Add("VIEW_TREASURE_LIST");
        result.Add("VIEW_TREASURE_SOPH");
        result.Add("VIEW_TREASURE_SOPH_LV");
        result.Add("VIEW_TREASURE_ADVANCE");
        result.Add("VIEW_TREASURE_EVOLVETARITY_SOPH");
        result.Add("VIEW_TREASURE_PLAY_ANIMATOR");

        return result;
    }

    public override void HandleNotification(INotification noti)
    {
        // Notifications sent while the view is hidden are lost, not queued. A hidden view misses
        // that refresh.
        if (!View.isActive())
            return;

        switch (noti.Name)
        {
            case "VIEW_TREASURE_LIST":
                {
                    TreasureListRes();
                }
                break;
            case "VIEW_TREASURE_SOPH":
                {
                    // Bodies are unboxed directly, so the sender must send a bool, an int or a
                    // TreasureAni to match each name. Anything else throws InvalidCastException.
                    bool success = (bool)noti.Body;
                    SophRes(success);
                }
                break;
            case "VIEW_TREASURE_SOPH_LV":
                {
                    int level = (int)noti.Body;
                    SophLvRes(level);
                }
                break;
            case "VIEW_TREASURE_ADVANCE":
                {
                    AdvanceRes();
                }
                break;
            case "VIEW_TREASURE_EVOLVETARITY_SOPH":
                {
                    int attrType = (int)noti.Body;
                    EvolveRaritySophRes(attrType);
                }
                break;
            case "VIEW_TREASURE_PLAY_ANIMATOR":
                {
                    TreasureAni ani = (TreasureAni)noti.Body;
                    View.PlayAni(ani);
                }
                break;
            default:
                break;
        }
    }

    void TreasureListRes()
    {
        View.ShowCurrInfo();
    }

    void SophRes(bool success)
    {
        // The mask process shows at once. The result animation and list refresh follow 1.5 seconds
        // later.
        View.ShowMaskProcess(success);

        if (m_seq2 != null)
            m_seq2.Kill();
        m_seq2 = DOTween.Sequence();
        m_seq2.AppendInterval(1.5f);
        m_seq2.OnComplete(() =>
        {
            if (success)
            {
                PlayAni(TreasureAni.UpgradeSucced);
            }
            else
            {
                PlayAni(TreasureAni.UpgradeFail);
            }

            // Comes back into this mediator as TreasureListRes, which redraws the current info
            // after the result animation is queued.
            AppFacade.Instance.SendNotification("VIEW_TREASURE_LIST");
        });
    }

    void SophLvRes(int level)
    {
        if (m_seq2 != null)
            m_seq2.Kill();
        m_seq2 = DOTween.Sequence();
        m_seq2.AppendInterval(1.0f);
        m_seq2.OnComplete(() =>
        {
            // A changeLevel above 0 counts as success. Zero or a negative change plays the fail
            // animation.
            if (level > 0)
            {
                PlayAni(TreasureAni.UpgradeSucced);
            }
            else
            {
                PlayAni(TreasureAni.UpgradeFail);
            }

            AppFacade.Instance.SendNotification("VIEW_TREASURE_LIST");
        });
    }

    void AdvanceRes()
    {
        View.ShowAdvanceEff();
    }


    void EvolveRaritySophRes(int attrType)
    {
        View.ShowAnvanceSpohEff();

        // A local sequence that is never killed, so two quick evolve results each run their own
        // callback 0.8 seconds later.
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(0.8f);
        seq.OnComplete(() =>
        {
            View.ShowCurrInfo();
            // The view is redrawn before the attribute type from the request is locked again, and
            // only then is the running flag cleared.
            View.LockAttr(attrType);
            View.SetRunAction(false);
        });
    }

    /// <summary>
    /// Keeps at least 0.7 on the server clock between View.GetLastTime and the animation. If 0.3
    /// has passed, cffer is 0.4 and the animation waits 0.4. If 0.7 or more has passed, it plays at
    /// once.
    /// </summary>
    void PlayAni(TreasureAni ani)
    {
        float max = 0.7f;
        float curr = TJTimeMgr.Instance.GetServerTime() - View.GetLastTime();
        float cffer = max - curr;
        if (cffer <= 0f)
        {
            View.PlayAni(ani);
        }
        else
        {
            if (m_seq != null)
                m_seq.Kill();
            m_seq = DOTween.Sequence();
            m_seq.AppendInterval(cffer);
            m_seq.OnComplete(() =>
            {
                View.PlayAni(ani);
            });

        }
    }
}
