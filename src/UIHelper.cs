/*
 * Static UI helpers: reporting network errors, showing message boxes, checking gem cost, and
 * writing text to Text or TextMeshProUGUI widgets. Each message-box helper builds a
 * MessageBoxCallback and shows MessageBoxView through UIMgr, wrapping caller callbacks in lambdas
 * that skip null. Every SetText overload writes through MultiLangText when the widget has one and
 * otherwise sets the widget's text directly.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIHelper
{
    /// <summary>
    /// Handling is queued on MainThreadQueueMgr, so the UI work runs as a queued task rather than
    /// immediately on the caller's thread.
    /// </summary>
    public static void ShowNetMsgError(NetMsgError error)
    {
        MgrHelper.MainThreadQueueMgr.AddTask(()=> {
            WrapperNetMsgError(error);
        });
    }

    private static void WrapperNetMsgError(NetMsgError error)
    {
        string errorContent = string.Empty;
        // Any null along error, error.error or error.error.data gives the generic "network error"
        // text; otherwise the text is looked up by error code.
        if (error == null || error.error == null || error.error.data == null)
        {
            errorContent = "network error";
        }
        else
        {
            errorContent = ErrorCodeCfg.GetErrorCodeWithLang(error.error.code);
        }

        // During loading every error gets a dialog; after loading only ENEMY_ROOM_ERROR does, and
        // all other errors show a red tip.
        if (MgrHelper.Game.State == enGameState.Loading)
        {
            ShowMsgBoxWithMiddleBtn(errorContent);
        }
        else
        {
            if(error != null && error.error != null && error.error.code == "ENEMY_ROOM_ERROR")  //无效房间时弹出对话框
            {
                ShowMsgBoxWithMiddleBtn(errorContent);
            }
            else    //一般错误时飘色块
            {
                TipsNoticeView.Instance.ShowTipsRed(errorContent);
            }           
        }
    }

    static MessageBoxMiddleBtnCallback m_middleCb;
    /// <summary>
    /// With checkQueue true, the middle button sends VIEW_HALL_CHECK_VIEW_QUEUE; with false,
    /// pressing it runs no extra action.
    /// </summary>
    public static void ShowMsgBoxWithMiddleBtn(string msg, bool checkQueue = false)
    {
        var boxCb = new MessageBoxCallback();
        boxCb.content = msg;
        boxCb.middleBtnCb = () => {
            if (checkQueue)
            {
                AppFacade.Instance.SendNotification("VIEW_HALL_CHECK_VIEW_QUEUE");
            }
        };
        SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(boxCb);
    }

    public static void ShowMsgBoxWithMiddleBtn(string msg, MessageBoxMiddleBtnCallback callBack)
    {
        var boxCb = new MessageBoxCallback();
        boxCb.content = msg;
        boxCb.middleBtnCb = () => {
            if(callBack != null)
            {
                callBack.Invoke();
            }                    
        };
        SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(boxCb);
    }

    static MessageBoxLeftBtnCallback m_leftCb;
    static MessageBoxRightBtnCallback m_rightCb;
    /// <summary>
    /// Both callbacks are optional; a missing one makes its button's handler a no-op.
    /// </summary>
    public static void ShowMsgBox(string msg, MessageBoxLeftBtnCallback leftCb = null, MessageBoxRightBtnCallback rightCb = null)
    {
        var boxCb = new MessageBoxCallback();
        boxCb.content = msg;
        boxCb.leftBtnCb = ()=> {
            if(leftCb != null)
            {
                leftCb.Invoke();
            }
        };
        boxCb.rightBtnCb = ()=> {
            if(rightCb != null)
            {
                rightCb.Invoke();
            }
        };
        SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(boxCb);
    }

    public static void ShowMsgBoxWithQuit(string msg)
    {
        var boxCb = new MessageBoxCallback();
        boxCb.content = msg;
        // The quit is checked when the button is pressed, so the app quits only if the game is
        // still in the Loading state at that moment.
        boxCb.middleBtnCb = () => {
            if (MgrHelper.Game.State == enGameState.Loading)
            {
                Application.Quit();
            }
        };
        SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(boxCb);
    }

    /// <summary>
    /// Returns true when the cost is at most the user's current gems, and deducts nothing. For
    /// example, cost 50 with 30 gems returns false and shows a prompt whose right button opens the
    /// store's Purchase tab.
    /// </summary>
    public static bool IsEnoughGemCost(int gem)
    {
        UserProxy m_PlayerProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy; 
        if (gem > m_PlayerProxy.UserInfo.gem)
        {
            MessageBoxCallback boxCb = new MessageBoxCallback();
            boxCb.content = I18nCfg.GetI18nWithLang("txt_tips_gem_not_enough_goto_bug");
            boxCb.leftBtnCb = ()=> {
            };
            boxCb.rightBtnCb = () =>
            {
                SingletonMonoBehaviour<UIMgr>.Instance.Show<StoreView>(enStoreTab.Purchase);
            };
            SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(boxCb);
            return false;
        }
        return true;
    }

    public static void SetText(Text widget, LanguageVo lang, params object[] args)
    {
        if (widget == null || lang == null)
        {
            return;
        }
        string tw = string.Empty;
        string cn = string.Empty;
        string hk = string.Empty;
        // With no args the three language strings are used as they are; otherwise each is
        // formatted with the same args, so "{0} gems" with 5 becomes "5 gems".
        if(args.Length == 0)
        {
            tw = lang.tw;
            cn = lang.cn;
            hk = lang.hk;
        }
        else
        {
            tw = string.Format(lang.tw, args);
            cn = string.Format(lang.cn, args);
            hk = string.Format(lang.hk, args);
        }
        // MultiLangText receives all three variants and SetMultiLang picks one; without it, the
        // widget always shows the tw variant.
        MultiLangText multiText = widget.GetComponent<MultiLangText>();
        if (multiText != null)
        {
            multiText.Zh_HK = hk;
            multiText.Zh_TW = tw;
            multiText.Zh_CN = cn;
            multiText.SetMultiLang();
        }
        else
        {         
            widget.text = tw;
        }       
    }

    /// <summary>
    /// Same logic as the Text overload, for TextMeshPro widgets.
    /// </summary>
    public static void SetText(TextMeshProUGUI widget, LanguageVo lang, params object[] args)
    {
        if (widget == null || lang == null)
        {
            return;
        }
        string tw = string.Empty;
        string cn = string.Empty;
        string hk = string.Empty;
        if (args.Length == 0)
        {
            tw = lang.tw;
            cn = lang.cn;
            hk = lang.hk;
        }
        else
        {
            tw = string.Format(lang.tw, args);
            cn = string.Format(lang.cn, args);
            hk = string.Format(lang.hk, args);
        }
        MultiLangText multiText = widget.GetComponent<MultiLangText>();
        if (multiText != null)
        {
            multiText.Zh_HK = hk;
            multiText.Zh_TW = tw;
            multiText.Zh_CN = cn;
            multiText.SetMultiLang();
        }
        else
        {
            widget.text = tw;
        }
    }

    /// <summary>
    /// A plain string is written to all three language variants, so MultiLangText shows it whatever
    /// the current language.
    /// </summary>
    public static void SetText(Text widget, string str)
    {
        MultiLangText multiText = widget.GetComponent<MultiLangText>();
        if (multiText != null)
        {
            multiText.Zh_HK = str;
            multiText.Zh_TW = str;
            multiText.Zh_CN = str;
            multiText.SetMultiLang();
        }
        else
        {
            widget.text = str;
        }
    }

    public static void SetText(TextMeshProUGUI widget, string str)
    {
        MultiLangText multiText = widget.GetComponent<MultiLangText>();
        if (multiText != null)
        {
            multiText.Zh_HK = str;
            multiText.Zh_TW = str;
            multiText.Zh_CN = str;
            multiText.SetMultiLang();
        }
        else
        {
            widget.text = str;
        }
    }
}
