/*
 * A lazily created singleton popup that shows an item's icon, name, description and owned count.
 * The Instance getter loads the prefab, adds this component to it and binds its widgets once. Open
 * stores the data and the target parent, reparents and resets the popup, fills in the fields,
 * positions it and shows it. The owned count is chosen by reward type: coin or gem balance, role
 * ownership, treasure count, or item count. Clicking the popup hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ItemDetailView : BaseDetailArea
{
    Image m_imagIcon;
    Text m_txtName;
    TextMeshProUGUI m_txtProNum;
    /// <summary>
    /// Close checks this field directly, so calling Close never creates the popup.
    /// </summary>
    public static ItemDetailView instance;


#region
    public static ItemDetailView Instance
    {
        get
        {
            if (instance == null)
            {
                string path = PathUtil.GetUIPath("Common/UI_ItemDetails");//得到资源地址才能得到asset对象
                GameObject go = PathUtil.GetAb2Obj<GameObject>(path);
                // The component is added to the loaded object and its widgets are bound once here;
                // later Open calls reuse them.
                instance = go.AddComponent<ItemDetailView>();
                instance.BindWidgets();
            }
            return instance;
        }
    }
#endregion

#region 逻辑函数

    public void Open(object Data,Transform parentRoot = null)
    {
        // Data, parentTrans, rectTrans, srcScale, srcSize, m_txtDesc and AdaptPos are not declared
        // in this class and come from BaseDetailArea.
        this.Data = Data;
        parentTrans = parentRoot;
        // The popup is reparented and its scale and size restored before the fields are filled and
        // AdaptPos runs, so positioning starts from the origin of the new parent.
        Reset();
        InitView(Data);
        AdaptPos();
        Show();
    }

    public static void Close()
    {
        if(instance != null)
        { 
            instance.Hide();
        }
    }

#endregion
#region 私有函数
    void BindWidgets()
    {
        m_imagIcon = GoHelper.Get<Image>(transform, "img_icon");
        m_txtName = GoHelper.Get<Text>(transform, "txt_name_1");
        m_txtProNum = GoHelper.Get<TextMeshProUGUI>(transform, "txt_own_num");
        // The Button on the popup's root closes it on any click.
        Button btn = this.gameObject.GetComponent<Button>();
        btn.onClick.AddListener(delegate() {
            this.Hide();
        });
    }

    void Reset()
    {
        if (parentTrans != null)
        {
            this.gameObject.transform.SetParent(parentTrans);
        }
        else
        {
            // With no parent given, the popup goes under the UI root's messageRoot.
            this.gameObject.transform.SetParent(UIRoot.Instance.messageRoot);  
        }

        this.gameObject.transform.localPosition = Vector3.zero;
        rectTrans.localScale = srcScale;
        rectTrans.sizeDelta = srcSize;
    }

    void InitView(object Data)
    {
        ItemGeneralVo vo = null;
        // Accepts either a RewardCfgVo or a RewardVo, trying RewardCfgVo first.
        RewardCfgVo rewardCfgVo = Data as RewardCfgVo;
        if(rewardCfgVo != null)
        {
            vo =  ItemUtil.GetItemGeneralVo(rewardCfgVo);
        }
        else
        {
            RewardVo reward = Data as RewardVo;
            vo = ItemUtil.GetItemGeneralVo(reward);
        }

        m_imagIcon.sprite = vo.GetIconSprite();
        UIHelper.SetText(m_txtName, vo.Name);
        UIHelper.SetText(m_txtDesc, vo.Desc);

        // For a currency, the count shows the coin or gem balance; any other currency id shows the
        // literal text "error".
        if ("currency" == vo.RewardType)
        {
            UserProxy proxyUser = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            if (ItemUtil.IsCoin(vo.RewardType, int.Parse(vo.Id)))
            {
                UIHelper.SetText(m_txtProNum, proxyUser.UserInfo.coin.ToString());
            }
            else if (ItemUtil.IsGem(vo.RewardType, int.Parse(vo.Id)))
            {
                UIHelper.SetText(m_txtProNum, proxyUser.UserInfo.gem.ToString());
            }
            else
            {
                UIHelper.SetText(m_txtProNum, "error");
            }
        }
        else if("role" == vo.RewardType)
        {
            RoleProxy proxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
            RoleInfo role = proxy.GetRole(System.Convert.ToInt32(vo.Id));

            // Roles are counted as owned or not: 1 if the player has the role, else 0.
            UIHelper.SetText(m_txtProNum, (role == null?0:1).ToString());
          }
        else if("treasure" == vo.RewardType)
        {
            TreasureProxy proxyTreasure = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
            ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
            int treaid = int.Parse(vo.Id);
            // The treasure id is looked up in the server config, and the displayed count is taken
            // for that entry's type_id.
            TreasureItemCfgVo temVo = servCfgProxy.Cfg.treasure.GetTreasureItem(treaid);
            UIHelper.SetText(m_txtProNum, proxyTreasure.GetBagAndEquipeCount(temVo.type_id).ToString());
        }
        else
        {
            // All other reward types show the item count held by ItemProxy for this id.
            ItemProxy proxyItem = AppFacade.Instance.RetrieveProxy(ItemProxy.NAME) as ItemProxy;
            UIHelper.SetText(m_txtProNum, proxyItem.GetItemNum(vo.Id).ToString());
        }
    }

#endregion
}
