/*
 * Groups cards under their enCardNum in a dictionary and returns them either as one list per
 * number or as one card per number, alongside a CompareNum value.
 */
using System.Collections.Generic;

public class AIStraight {
    public AIStraight() {
        Cards = new Dictionary<enCardNum, List<CardVo>>();
    }
        
    public List<List<CardVo>> GetList() {
        var list = new List<List<CardVo>>();
          foreach (var pair in Cards)  
        {  
            list.Add(pair.Value);
        }
        return list;
    }
    
    public List<CardVo> GetCardList() {
        var list = new List<CardVo>();
          foreach (var pair in Cards)  
        {  
            // Takes the last card of each list, so an empty list here throws
            // ArgumentOutOfRangeException.
            list.Add(pair.Value[pair.Value.Count - 1]);
        }
        return list;
    }
    
    public enCardNum CompareNum { get; set; }

    public Dictionary<enCardNum, List<CardVo>> Cards {
        get;
        set;
    }
}
