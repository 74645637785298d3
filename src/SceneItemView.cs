/*
 * One theme card in a scene picker. The caller sets the public fields, then calls InitView, which
 * finds the widgets once and redraws the card for Lock, Unlock or InUse. A toggle drives
 * selection: selecting plays a click sound and an animation, then OnSelect shows the lock tip or
 * the use button depending on State. The use button asks the theme proxy to apply ThemeId.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SceneItemView : MonoBehaviour
{
    public enThemeState State;
    public int ThemeId;
    public bool Vip;
    public Sprite Icon;

    public string Name = string.Empty;
    public string LockMsg = string.Empty;


    /// <summary>
    /// This flag limits widget lookup and listener wiring to the first InitView call; later calls
    /// only redraw.
    /// </summary>
    bool m_bInited = false;
    Image m_icon;
    Toggle m_selectTog;

    Text m_title;
    Transform m_vip;

    Transform m_lock;
    Transform m_lockTrans;    
    Text m_lockMsg;

    Button m_btnUse;
    Transform m_inUseLable;
    Transform m_inUseEffect;
    Animator m_selectEffect;

    private void Initwidget()
    {
        m_selectEffect = this.transform.GetComponent<Animator>();

        m_title = GoHelper.Get<Text>(transform, "txt_title");
        m_icon = GoHelper.Get<Image>(transform, "img_scenes");
        m_vip = GoHelper.Get<Transform>(transform, "img_vip");

        m_selectTog = this.transform.GetComponent<Toggle>();
        // Existing listeners are cleared first, so this lambda is the only selection handler.
        m_selectTog.onValueChanged.RemoveAllListeners();
        m_selectTog.onValueChanged.AddListener((bool bSelect) => {
            if (bSelect)
            {
                MgrHelper.Sound.PlayOnClick();
            }
            if (m_selectEffect != null)
            {
                m_selectEffect.Play(bSelect ? "scenes_choice" : "scenes_not_choice");
            }
            OnSelect(bSelect);
            
        });

        m_inUseLable = GoHelper.Get<Transform>(transform, "img_bg_tick");

        m_btnUse = GoHelper.Get<Button>(transform, "btn_use");
        m_btnUse.onClick.RemoveAllListeners();
        m_btnUse.onClick.AddListener(() => {
            MgrHelper.Sound.PlayOnClick();
            ThemeProxy proxy = AppFacade.Instance.RetrieveProxy(ThemeProxy.NAME) as ThemeProxy;
            proxy.SendThemeSet(ThemeId);
        });

        m_lock = GoHelper.Get<Transform>(transform, "img_lock");
        m_lockTrans = GoHelper.Get<Transform>(transform, "img_bg_tips");        
        // The lock message text is looked up under the lock image, so it shows and hides with that
        // image.
        m_lockMsg = GoHelper.Get<Text>(m_lock, "txt_tips");

        m_inUseEffect = GoHelper.Get<Transform>(transform, "eff_baglight");
    }

    public void InitView()
    {
        if (!m_bInited)
        {
            m_bInited = true;
            Initwidget();
        }

        m_vip.gameObject.SetActive(Vip);

        m_icon.sprite = Icon;

        UIHelper.SetText(m_title, Name);
        UIHelper.SetText(m_lockMsg, LockMsg);

        // Each state sets only the widgets it needs. Unlock leaves the use button to OnSelect, so
        // a card that goes from InUse to Unlock shows the button only once selected.
        if (State == enThemeState.Lock)
        {
            m_icon.material = PathUtil.GetGrayMaterial();
            m_lock.gameObject.SetActive(true);
            m_btnUse.gameObject.SetActive(false);
            m_inUseLable.gameObject.SetActive(false);
            m_inUseEffect.gameObject.SetActive(false);
        }
        else if (State == enThemeState.Unlock)
        {
            m_icon.material = null;
            m_lock.gameObject.SetActive(false);
            m_inUseLable.gameObject.SetActive(false);
            m_inUseEffect.gameObject.SetActive(false);
        }
        else if (State == enThemeState.InUse)
        {
            m_icon.material = null;
            m_lock.gameObject.SetActive(false);
            m_btnUse.gameObject.SetActive(false);
            m_inUseLable.gameObject.SetActive(true);
            m_inUseEffect.gameObject.SetActive(true);
        }

        // Invoking the toggle's handler with its current state brings the animation, the lock tip
        // and the use button in line with the new State. If the card is selected, this also plays
        // the click sound.
        m_selectTog.onValueChanged.Invoke(m_selectTog.isOn);
    }

    void OnSelect(bool bSelect)
    {
        if (State == enThemeState.Lock)
        {
            // For a locked card, selecting shows the tip panel; the use button stays hidden.
            m_lockTrans.gameObject.SetActive(bSelect);
        }
        else if (State == enThemeState.Unlock)
        {
            m_btnUse.gameObject.SetActive(bSelect);
        }
        else if (State == enThemeState.InUse)
        {
        }
    }
}
