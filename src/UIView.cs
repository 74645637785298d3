/*
 * Base class for every managed UI page, holding the settings UIMgr reads (UIType, UIMode, UIPath
 * and UIName) and the page's lifecycle. UIMgr creates it, sets transform in AnchorUI, then calls
 * Awake once, and calls Active and Refresh on every show. Hide clears its own active flag, passes
 * the view to UIMgr.Hide to update the layer stacks, and can destroy the page through DestroyUI.
 * SetLanguage re-applies localised text and images under the page, and BindWidgets wires the
 * standard close, back and mask buttons found by name.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public abstract class UIView : View, IView
{
    private ParticleLayerHelper m_particleLayerHelper;//处理特效遮罩的

    
    public string UIName = string.Empty;
    public string UIPath = string.Empty;
    /// <summary>
    /// Defaults to Normal: unless a subclass sets another type, the view takes part in the
    /// front/background stack.
    /// </summary>
    public UIType UIType = UIType.Normal;


    public Button UICloseBtn; //关闭按钮
    public Button UIBackBtn; //返回按钮
    public Button UIMaskBtn; //蒙板按钮 点击关闭UI

    public object Data;
    public UIMode UIMode;
    public UICollider UICollider;
    public Transform transform;

    /// <summary>
    /// Together with the GameObject's activeSelf, this flag decides isActive; it is set in Active
    /// and cleared in Hide.
    /// </summary>
    private bool isActived = false;

    private UITopView m_topView;

    private List<TextMeshProUGUI> m_textMeshProUGUIList = new List<TextMeshProUGUI>();

    private List<Text> m_textList = new List<Text>();

    private List<Image> m_imgList = new List<Image>();

    protected BaseVariateBridge varBridge = new BaseVariateBridge();

    private UIView()
    {
        Debug.Log("UIView");
    }

    /// <summary>
    /// Reading UIRoot.Instance here means constructing any view builds the root hierarchy if it
    /// does not exist yet.
    /// </summary>
    public UIView(UIType type, UIMode mod, UICollider col)
    {
        UIType = type;
        UIMode = mod;
        UICollider = col;

        //效验UI类型
        Transform parent = null;
        // Normal has no case here, so Normal views keep a null uiCamera; PopMsg takes the camera
        // from popupRoot.
        switch (UIType)
        {
            case UIType.Fixed:
                parent = UIRoot.Instance.fixedRoot;
                break;
            case UIType.PopMsg:
                parent = UIRoot.Instance.popupRoot;
                break;
            case UIType.Top:
                parent = UIRoot.Instance.topRoot;
                break;
        }
        if (parent != null)
        {
            uiCamera = GoHelper.Get<Camera>(parent, "UICamera");
        }
    }
    protected Camera uiCamera;

    /// <summary>
    /// Runs once per loaded node, after UIMgr has set transform, which BindWidgets relies on.
    /// </summary>
    public virtual void Awake(GameObject go)
    {
        BindWidgets();
        InitMultiWidgets(go);
    }

    public virtual void Active()
    {
        isActived = true;
        SetLanguage(); //处理文字的
        varBridge.ClearCacheSequenceList();
    }

    public virtual void Update()
    {
    }

    public virtual void Refresh()
    {
    }



    public virtual void Hide(bool isDestroy = false)
    {
        // The flag is cleared before UIMgr.SetLanguage runs, so that pass skips this view.
        StopPopupAction();
        isActived = false;
        UIMgr.Instance.SetLanguage();
        UIMgr.Instance.Hide(this, true);
        //  父类处理Data

        ClearData();

        // Destroying goes through OnDestroy and UIMgr.DestroyUI, which removes the node from the
        // pools and destroys its GameObject.
        if (isDestroy == true)
        {
            OnDestroy();
           
        }
    }



    public virtual void Hide()
    {
        Hide(false);

        varBridge.ClearCacheSequenceList();
    }

    public virtual void OnPopfront()
    {
        if (m_particleLayerHelper != null)
        {
            m_particleLayerHelper.OnFront();
        }

    }
    public virtual void OnBackground()
    {
        if (m_particleLayerHelper != null)
        {
            m_particleLayerHelper.OnBackground();
        }
    }

    public virtual void OnDestroy()
    {
        //移除UI管理器缓存
        UIMgr.Instance.DestroyUI(this);
    }

    private void ClearData()
    {
        varBridge.ClearCacheSequenceList();
    }

    protected void InitMultiWidgets(GameObject go)
    {
      
    }

    public void SetLanguage()
    {
        // Without includeInactive this returns only active transforms, including the root itself.
        Transform[] tsChilds = transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < tsChilds.Length; i++)
        {
            Transform ChildTransform = tsChilds[i];
            TextMeshProUGUI TextMeshProUGUICom = ChildTransform.GetComponent<TextMeshProUGUI>();
            Text TextCom = ChildTransform.GetComponent<Text>();
            Image imageCom = ChildTransform.GetComponent<Image>();
            // Only one component is checked per transform: TextMeshPro takes priority over Text,
            // and Text over Image.
            if (TextMeshProUGUICom != null)
            {
                MultiLangText multiLang = TextMeshProUGUICom.transform.GetComponent<MultiLangText>();
                if (multiLang != null)
                {
                    multiLang.SetMultiLang();
                }
            }
            else if (TextCom != null)
            {
                MultiLangText multiLang = TextCom.transform.GetComponent<MultiLangText>();
                if (multiLang != null)
                {
                    multiLang.SetMultiLang();
                }
            }
            else if (imageCom != null)
            {
                MultiLangImage multiLangImage = imageCom.transform.GetComponent<MultiLangImage>();
                if (multiLangImage != null)
                {
                    multiLangImage.SetMultiLang();
                }
            }
        }
    }

    public void ReplaceTextureByAB()
    {




    }

private Sequence m_actionSeq;
    public void StopPopupAction()
    {
        if (m_actionSeq != null)
        {
            m_actionSeq.Kill();
            m_actionSeq = null;
        }
    }

    public void AddToCacheSequenceList(Sequence seq)
    {
        varBridge.AddCacheSequence(seq);
    }

    #region method

    public bool IsRunningPopupAction()
    {
        // True whenever a sequence is stored, whether or not it is still playing; StopPopupAction
        // kills it and clears the field.
        if (m_actionSeq != null)
        {
            return true;
        }
        return false;
    }
    public void SetActionSeq(Sequence seq)
    {
        m_actionSeq = seq;
    }

    #endregion
    //处理返回
    public virtual void OnkeyDownBack()
    {
        Hide();
    }

    public bool isActive()
    {
        if (transform == null)
        {
            return false;
        }

        var go = transform.gameObject;
        if (go == null)
        {
            return false;
        }

        // activeSelf checks only the node's own flag, not its parents', so a node under an
        // inactive parent can still count as active.
        if (!go.activeSelf)
        {
            return false;
        }

        return isActived;
    }

    #region UI控件绑定
    private void BindWidgets()
    {
        // Every lookup goes by child name under the view's transform, so prefabs must use
        // btn_close, btn_back and img_bg_mask for the automatic wiring.
        m_particleLayerHelper = transform.gameObject.GetComponent<ParticleLayerHelper>();
        UICloseBtn = GoHelper.Get<TButton>(transform, "btn_close");
        if (UICloseBtn != null)
        {
            UICloseBtn.onClick.AddListener(() =>
            {
                // Close and back delay Hide by 0.1 seconds through a DOTween interval, while the
                // mask button hides at once.
                Sequence tempSeq = DOTween.Sequence();
                tempSeq.AppendInterval(0.1f);
                tempSeq.OnComplete(() =>
                {
                    Hide();
                });
            });
        }

        UIBackBtn = GoHelper.Get<TButton>(transform, "btn_back");
        if (UIBackBtn != null)
        {
            UIBackBtn.onClick.AddListener(() =>
            {
                Sequence tempSeq = DOTween.Sequence();
                tempSeq.AppendInterval(0.1f);
                tempSeq.OnComplete(() =>
                {
                    Hide();
                });
            });
        }

        UIMaskBtn = GoHelper.Get<TButton>(transform, "img_bg_mask");
        if (UIMaskBtn != null)
        {
            UIMaskBtn.onClick.AddListener(() =>
            {
                Hide();
            });
        }


        // A new bridge replaces the one created by the field initializer and is rooted at this
        // view's transform.
        varBridge = new BaseVariateBridge();
        this.varBridge.InitTemplateRoot(this.transform);
        this.varBridge.InitLocalLayerRoot(this.transform);
    }

    #endregion
}
