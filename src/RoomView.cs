/*
 * The room lobby screen. From here the player can create a score or coin room, type a six-digit
 * room number on a keypad to join a room, or open the score-room history. Awake binds every
 * button, registers RoomCommand, and sends "COMMAND_ROOM" with this view, so the mediator is
 * attached once the view exists. Room creation checks the cost first and asks for confirmation
 * before PersonalTableProxy sends the request. The keypad writes into six text slots and joins a
 * room automatically once the last slot is filled.
 */
using System.Text;
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

/// <summary>
/// 房间
/// </summary>
public class RoomView : MonoBehaviour
{
    /// <summary>
    /// Keypad buttons 0 to 9. The array index is also the digit the button enters.
    /// </summary>
    private Button[] m_btnNumArr = new Button[10];
    /// <summary>
    /// The six slots of the room number.
    /// </summary>
    private TextMeshProUGUI[] m_textNumArr = new TextMeshProUGUI[6];

    private void BindWidgets()
    {
        // 积分房间
        Button btnIntegal = GoHelper.Get<Button>(transform, "btn_room_integral");
        btnIntegal.onClick.AddListener(() =>
        {
            CreateRoomReq("custom_score");
            MgrHelper.Sound.PlayOnClick();
        });
        // 金币房间
        Button btnCoin = GoHelper.Get<Button>(transform, "btn_coin_room");
        btnCoin.onClick.AddListener(() =>
        {
            CreateRoomReq("custom_coin");
            MgrHelper.Sound.PlayOnClick();
        });

        //房间号
        for (int i = 0; i < m_textNumArr.Length; i++)
        {
            TextMeshProUGUI txtNum = GoHelper.Get<TextMeshProUGUI>(transform, "txt_num_" + (i + 1));
            m_textNumArr[i] = txtNum;
        }
        //数字键盘
        for (int i = 0; i < m_btnNumArr.Length; i++)
        {
            Button btn = GoHelper.Get<Button>(transform, "btn_room_num" + i);
            int index = i;
            m_btnNumArr[i] = btn;
            // index is copied inside the loop, so each closure enters its own digit and not the
            // final value of i.
            btn.onClick.AddListener(() => { InputNum(index); MgrHelper.Sound.PlayOnClick(); });
        }

        //重新输入房间号
        Button btnReset = GoHelper.Get<Button>(transform, "btn_room_reset");
        btnReset.onClick.AddListener(() =>
        {
            ClearNum();
            MgrHelper.Sound.PlayOnClick();
        });
        // 删除输入房间
        Button btnDel = GoHelper.Get<Button>(transform, "btn_room_del");
        btnDel.onClick.AddListener(() =>
        {
            DeleteNum();
            MgrHelper.Sound.PlayOnClick();
        });
        // 手牌记录
        TButton btnHandRecord = GoHelper.Get<TButton>(transform, "btn_hand_record");
        btnHandRecord.onClick.AddListener(() =>
        {
            RoomHistoryProxy roomHistoryProxy = AppFacade.Instance.RetrieveProxy(RoomHistoryProxy.NAME) as RoomHistoryProxy;
            // This button always requests the history for "custom_score" rooms.
            roomHistoryProxy.RoomHistoryReq("custom_score");
        });
    }

    private void CreateRoomReq(string roomType)
    {
        PersonalTableProxy personalTableProxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        RoleProxy roleProxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
        TalentEffect talentEffect = roleProxy.GetTalentEffect();
        //开房费用
        string i18nType = I18nCfg.GetI18nWithLang("txt_integral");//房间类型
        string i18Cost = I18nCfg.GetI18nWithLang("txt_gem");      //开房费用类型
        // The coin-room cost is the configured create_coin minus the talent discount. For example,
        // 100 - 20 = 80.
        int owcost = servCfgProxy.Cfg.Game.zone_custom_coin.create_coin - talentEffect.createCoinRoom;
        int rounddl = servCfgProxy.Cfg.Game.zone_custom_coin.max_round;
        if(personalTableProxy.isCoinRoom(roomType))//判断是金币房
        {
            int mincoin = servCfgProxy.Cfg.User.Bankruptcy.min_coin;
            //判断金币够不够开房
            if (owcost + mincoin > userProxy.UserInfo.coin)
            {//破產檢查
                SingletonMonoBehaviour<UIMgr>.Instance.Show<CoinLessView>(new CoinFill(owcost + mincoin, () => {
                    personalTableProxy.RoomCreateReq(roomType, true);
                }));
                return;
            }
            // The default labels are for a score room paid in gems; a coin room replaces both with
            // the coin label.
            i18nType = I18nCfg.GetI18nWithLang("txt_coin");//房间类型
            i18Cost = I18nCfg.GetI18nWithLang("txt_coin");      //开房费用类型
        }else
        {
            // A score room uses the gem price and its own round limit, with no talent discount.
            owcost = servCfgProxy.Cfg.Game.zone_custom_score.create_gem;
            rounddl = servCfgProxy.Cfg.Game.zone_custom_score.max_round;
            // If gems are short, a message box shows the cost, and its button opens the store on
            // the Purchase tab. No room request is sent.
            if (owcost > userProxy.UserInfo.gem)
            {
                // 宝石不足提示
                MessageBoxCallback mbcal = new MessageBoxCallback();
                mbcal.title = I18nCfg.GetI18nWithLang("txt_tips_gem_not_enough");
                mbcal.content = string.Format(I18nCfg.GetI18nWithLang("txt_create_integral_room_cost"), owcost);
                mbcal.middleName = I18nCfg.GetI18nWithLang("txt_sure");
                mbcal.middleBtnCb = () =>
                {
                    SingletonMonoBehaviour<UIMgr>.Instance.Show<StoreView>(enStoreTab.Purchase);
                };
                SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(mbcal);
                return;
            }
        }
        // The confirmation text is filled with the cost, the currency, the round limit and the
        // room type, in that order. Only the right button sends the create request.
        string msg = string.Format(I18nCfg.GetI18nWithLang("txt_create_room"), owcost, i18Cost, rounddl, i18nType);
        MessageBoxCallback cb = new MessageBoxCallback();
        cb.content = msg;
        cb.leftBtnCb = () => {
        };
        cb.rightBtnCb = () =>
        {
            personalTableProxy.RoomCreateReq(roomType, false);
        };
        SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(cb);
    }

    private void EnterRoom(int uid, int roomKey)
    {
        PersonalTableProxy personalTableProxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;
        personalTableProxy.EnterRoomReq(uid, roomKey);
    }

    //玩家输入数据到房间号6个输入框里
    //num代表输入的数字
    private void InputNum(int num)
    {
        bool isEmpty = false;
        bool isOK = false;
        string str = string.Empty;
        for(int i=0;i< m_textNumArr.Length;i++)
        {
            TextMeshProUGUI txtNum = m_textNumArr[i];
            // A slot counts as filled when its text is exactly one byte in Encoding.Default. Empty
            // text, or text of more than one byte, marks the slot as open.
            if (GetByteLength(txtNum.text) == 0 || GetByteLength(txtNum.text) > 1)
            {
                // The digit goes into the first open slot. Open slots after it that still hold
                // multi-byte text are cleared.
                if (!isEmpty)
                {
                    isEmpty = true;
                    txtNum.text = num.ToString();
                }
                else if (GetByteLength(txtNum.text) > 1)
                {
                    txtNum.text = string.Empty;
                }
            }

            // Each slot overwrites isOK, so in the end it reflects only the last slot.
            isOK = GetByteLength(txtNum.text) == 1;
            str += txtNum.text;
        }
        // If no slot was open, all six were already filled and a "full" tip is shown. If the digit
        // just filled the sixth slot, the six texts are joined and parsed. For example, "123456"
        // becomes room key 123456.
        if(!isEmpty)
        {
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_input_6word_full"));
        }else if(isOK)
        {
            Debug.Log("進入房間");
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            EnterRoom(userProxy.UserInfo.uid, int.Parse(str));
        }
    }
    private void DeleteNum()
    {
        // Scans from the sixth slot back and clears the last filled slot. Clearing the first slot
        // restores the placeholder in every slot.
        for(int i= m_textNumArr.Length;i>0;i--)
        {
            TextMeshProUGUI txtNum = m_textNumArr[i-1];
            if(GetByteLength(txtNum.text) == 1)
            {
                txtNum.text = string.Empty;
                if(i==1)
                {
                    ClearNum();
                }
                break;
            }
        }
    }
    public void ClearNum()
    {
        string defaultStr = I18nCfg.GetI18nWithLang("txt_input_room_number");
        // Each slot takes one character of the localized placeholder text, so that text must have
        // at least six characters.
        for (int i = 0; i < 6; i++)
        {
            TextMeshProUGUI txt=m_textNumArr[i];
            txt.text = defaultStr[i].ToString();
        }
    }

    //判断出输入是不是中文
    private int GetByteLength(string str)
    {
        // Returns the number of bytes in Encoding.Default, not the number of characters; the
        // keypad logic above relies on this count.
        byte[] bytes = Encoding.Default.GetBytes(str);
        return bytes.Length;
    }

    private void Awake()
    {
        BindWidgets();
        // The command must be registered before the notification is sent, so that RoomCommand
        // receives this view and creates the mediator.
        AppFacade.Instance.RegisterCommand("COMMAND_ROOM", typeof(RoomCommand));
        AppFacade.Instance.SendNotification("COMMAND_ROOM", this);
    }
}
