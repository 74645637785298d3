/*
 * Shows a card-count grid with one row per rank from 2 down to 3, each holding four suit markers.
 * Awake maps ranks to row transforms and suits to marker child names. InitCard sets every marker
 * from a rank-to-cards dictionary, PlayCard hides the markers for played cards, and Clear hides
 * all of them. CardsStatistics holds the manager last loaded, which the mediator compares to
 * decide whether to reload.
 */
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Game;

public class FunctionRecordView : UIView
{

    #region FIELD
    /// <summary>
    /// Filled by InitCardNumItem with the 13 ranks listed there; lookups index it directly, so an
    /// unlisted rank throws KeyNotFoundException.
    /// </summary>
    Dictionary<enCardNum,Transform> m_items = new Dictionary<enCardNum,Transform>();
    /// <summary>
    /// Suit to the name of its marker child under each rank row.
    /// </summary>
    Dictionary<enCardColor, string> m_color2item;
    private CardsStatisticsMgr m_cardsStatisticMgr;
    #endregion

    public FunctionRecordView() :base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        this.UIPath = PathUtil.GetGameUIPath("UIFunctionRecord");
        AppFacade.Instance.RegisterCommand(NotiConst.COMMAND_FUNC_RECORD, typeof(FuncRecordCommand));
		AppFacade.Instance.RegisterCommand (NotiConst.COMMAND_FUNC_CLOSE_RECORD, typeof(FuncRecordCloseCommand));
    }

    #region METHOD
    /* Called when view load completed.*/
    public override void Awake(GameObject go)
    {
        base.Awake(go);
        go.AddComponent<ScreenSafeAreaAdapter>();
        AppFacade.Instance.SendNotification(NotiConst.COMMAND_FUNC_RECORD, this);
            
        // Starting at null means the mediator's first compare differs from any non-null table
        // manager and triggers a load.
        m_cardsStatisticMgr = null;
		InitCardNumItem();
        InitColorItem();
    }
    public override void Active()
    {
        base.Active();
        // The mediator answers this notification by filling the grid if the manager changed.
        AppFacade.Instance.SendNotification(NotiConst.VIEW_FUNC_RECORD_INIT);
    }

    /* Called when the view state changed.*/
    public override void Refresh()
    {
        base.Refresh();

    }

    /* Called when hide complete.*/
    public override void Hide()
    {
        base.Hide();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        AppFacade.Instance.SendNotification(NotiConst.COMMAND_FUNC_CLOSE_RECORD, this);

    }

    #endregion

    #region MAIN
		/// <summary>
		/// Iterates the rows, not the input, so every rank is set; ranks missing from cards, or all
		/// ranks when cards is null, pass a null list to InitItemCardColor.
		/// </summary>
		public void InitCard(Dictionary<enCardNum,List<CardVo>> cards)
        {
            foreach(var item in m_items)
            {
                var num = item.Key;

                List<CardVo> charColors = null;
                if(cards != null)
                {
                    if(cards.ContainsKey(num))
                    {
                        charColors = cards[num];
                    }
                }
                // Each marker's visibility comes from CardUtil.HasColor on this rank's list.
                InitItemCardColor(num, charColors);
            }

        }

        /// <summary>
        /// Hides one marker per card; the mediator filters out null lists before calling.
        /// </summary>
        public void PlayCard(CardListVo cards)
        {
            var cardList = cards.GetCards();
            foreach(var card in cardList)
            {
                this.PlayCard(card);
            }
        }


        private void InitItemCardColor(enCardNum cardNum, List<CardVo> cards)
        {
            var item = m_items[cardNum];

            foreach(var colorItem in m_color2item)
            {
                var color = colorItem.Key;
                var path = colorItem.Value;

                bool existColor = CardUtil.HasColor(cards, color);

                var img_color = item.Find(path);
                // Calls SetActive only when the state actually changes.
                if(img_color.gameObject.activeSelf != existColor)
                {
                    img_color.gameObject.SetActive(existColor);
                }
            }
        }


        /// <summary>
        /// Hides the marker for this rank and suit; playing the same card again leaves it hidden.
        /// </summary>
        private void PlayCard(CardVo card)
        {
            var item = m_items[card.Num];
            var img_color = item.Find(m_color2item[card.Color]);
            img_color.gameObject.SetActive(false);
        }


		/// <summary>
		/// Hides the first four children of each row by index, not by m_color2item, so it relies on
		/// the suit markers being children 0 to 3.
		/// </summary>
		public void Clear ()
		{
			foreach( var item in m_items ) {
                item.Value.GetChild(0).gameObject.SetActive(false);
                item.Value.GetChild(1).gameObject.SetActive(false);
                item.Value.GetChild(2).gameObject.SetActive(false);
                item.Value.GetChild(3).gameObject.SetActive(false);
			}
		}


        private void InitColorItem()
        {
            m_color2item = new Dictionary<enCardColor, string>();
            m_color2item.Add(enCardColor.Spades, "spades");
            m_color2item.Add(enCardColor.Hearts, "hearts");
            m_color2item.Add(enCardColor.Diamonds, "diamonds");
            m_color2item.Add(enCardColor.Clubs, "clubs");
        }
        /// <summary>
        /// Rows are found by name anywhere under the view; m_items is cleared first so a repeated
        /// call does not throw on duplicate keys.
        /// </summary>
        private void InitCardNumItem()
		{
            Dictionary<enCardNum,string> num2item = new Dictionary<enCardNum,string>();
            num2item.Add(enCardNum.en2, "item_2");
            num2item.Add(enCardNum.enA, "item_A");
            num2item.Add(enCardNum.enK, "item_K");
            num2item.Add(enCardNum.enQ, "item_Q");
            num2item.Add(enCardNum.enJ, "item_J");
            num2item.Add(enCardNum.en10, "item_10");
            num2item.Add(enCardNum.en9, "item_9");
            num2item.Add(enCardNum.en8, "item_8");
            num2item.Add(enCardNum.en7, "item_7");
            num2item.Add(enCardNum.en6, "item_6");
            num2item.Add(enCardNum.en5, "item_5");
            num2item.Add(enCardNum.en4, "item_4");
            num2item.Add(enCardNum.en3, "item_3");

            m_items.Clear();

            foreach(var item in num2item)
            {
                var num = item.Key;
                var path = item.Value;

                var tf = GoHelper.Get<Transform>(this.transform, path);


                m_items.Add(num, tf);

            }
        }

	public CardsStatisticsMgr CardsStatistics{
        get{ return m_cardsStatisticMgr;}
        set{m_cardsStatisticMgr = value;}
    }
    #endregion
}
