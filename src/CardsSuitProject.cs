/*
 * Holds one candidate split of cards into hands; GetHands counts them.
 */
using System.Collections.Generic;

public class CardsSuitProject
{
    public List<CardListVo> CardSuitList = new List<CardListVo>();

    public void AddCards(CardListVo vo)
    {
       CardSuitList.Add(vo);
    }

    public int GetHands()
    {
        return CardSuitList.Count;
    }
}
