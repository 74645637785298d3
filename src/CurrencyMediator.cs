/*
 * Sends VIEW_UPDATE_COIN_GEN so the coin display refreshes in step with two separately timed
 * events: new currency data and a currency animation. Both handlers share one DOTween sequence as
 * a delay timer, plus two flags recording which event has already arrived. Starting a new delay
 * kills any pending one, so only the latest scheduled refresh fires.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic; 

public class CurrencyMediator : Mediator, IMediator
{
    public const string NAME = "CurrencyMediator";

    Sequence m_seq;
    bool m_recvNewData;
    bool m_recvAnim;

    /// <summary>
    /// 游戏中柴米油盐的变量
    /// 自增或减
    /// 接受数据和动画的时机问题。 有延时
    ///  1. 播放动画短， 接受数据延时长   需要一个个播放动画
    ///  2. 播放动画长， 接受数据延时短 不需要一个个播放动画
    /// </summary>
	public CurrencyMediator() : base("CurrencyMediator", null)
    {
        m_recvNewData = false;
        m_recvAnim = false;
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("VIEW_CURRENCY_ANIMATION");
        list.Add("VIEW_CURRENCY_UPDATE");
        return list;
    }

    public override void HandleNotification(INotification noti)
    {
        switch (noti.Name)
        {
            case "VIEW_CURRENCY_UPDATE":
                // Body must be a boxed float; any other boxed type makes the cast throw.
                OnCurrencyUpdate((float)noti.Body);
                break;

            case "VIEW_CURRENCY_ANIMATION":
                OnCurrencyAnimator((float)noti.Body);
                break;
        }
    }

    /// <summary>
    /// A negative delay waits for the animation: it refreshes now only if the animation already
    /// finished, otherwise it leaves m_recvNewData set. Example: update(-1) then animation(0.5)
    /// sends one refresh 0.5 s later, while the reverse order sends one at each event.
    /// </summary>
    void OnCurrencyUpdate(float delay) { 
        this.m_recvNewData = true;
        if (delay < 0)
        {
            if (m_recvAnim)
            {
                this.m_recvNewData = false;
                this.m_recvAnim = false;
                StopSeq();
                AppFacade.Instance.SendNotification("VIEW_UPDATE_COIN_GEN");
            }
            return;
        }
        else if (delay > 0)
        {
            // A positive delay refreshes after that many seconds and clears both flags, whatever
            // the animation state.
            StopSeq();
            m_seq = DG.Tweening.DOTween.Sequence();
            m_seq.AppendInterval(delay);
            m_seq.OnComplete(delegate () {
                m_seq = null;
                this.m_recvNewData = false;
                this.m_recvAnim = false;
                AppFacade.Instance.SendNotification("VIEW_UPDATE_COIN_GEN");
            });
        }
        else
        {
            StopSeq();
            this.m_recvNewData = false;
            this.m_recvAnim = false;
            AppFacade.Instance.SendNotification("VIEW_UPDATE_COIN_GEN");
        }
    }

    void OnCurrencyAnimator(float delay) { 
        if (delay > 0)
        {
            StopSeq();
            m_seq = DG.Tweening.DOTween.Sequence();
            m_seq.AppendInterval(delay);
            m_seq.OnComplete(delegate () {
                m_seq = null;
                // If data already arrived, this animation settles both events; otherwise it is
                // marked finished so that a later negative-delay update refreshes at once.
                if (m_recvNewData)
                {
                    this.m_recvNewData = false;
                    this.m_recvAnim = false;
                }
                else
                {
                    this.m_recvAnim = true;
                }
                AppFacade.Instance.SendNotification("VIEW_UPDATE_COIN_GEN");

            });
        }
        else
        {
            StopSeq();
            if (m_recvNewData)
            {
                this.m_recvNewData = false;
                this.m_recvAnim = false;
            }
            else
            {
                this.m_recvAnim = true;
            }
            AppFacade.Instance.SendNotification("VIEW_UPDATE_COIN_GEN");
        }
    }

    void StopSeq() {
        if (this.m_seq != null)
        {
            // Kill() does not run OnComplete, so a cancelled delay sends no refresh.
            this.m_seq.Kill();
        }
    }
}
