using System.Collections.Generic;

/// <summary>
/// 牌型规则接口
/// </summary>
public interface ICardRule
{
    /// <summary>
    /// 单牌点数比较
    /// </summary>
    /// <param name="lhm"></param>
    /// <param name="rhm"></param>
    /// <returns>enLess|enGreater|enEqual</returns>
    enCardCompare CompareCardNum(enCardNum lhm, enCardNum rhm);

    /// <summary>
    /// 单牌花色比较
    /// </summary>
    /// <param name="lhm"></param>
    /// <param name="rhm"></param>
    /// <returns>enLess|enGreater|enEqual</returns>
    enCardCompare CompareCardColor(enCardColor lhm, enCardColor rhm);

    /// <summary>
    /// 单牌比较
    /// </summary>
    /// <param name="lhm"></param>
    /// <param name="rhm"></param>
    /// <returns>enLess|enGreater|enEqual</returns>
    enCardCompare CompareCard(CardVo lhm, CardVo rhm);

    /// <summary>
    /// 牌型比较，已组牌后的大小
    /// </summary>
    /// <param name="lhm"></param>
    /// <param name="rhm"></param>
    /// <returns>enLess|enGreater|enEqual</returns>
    enCardCompare CompareCard(CardListVo lhm, CardListVo rhm);

    /// <summary>
    /// 不是所谓“绝对之牌”
    /// </summary>
    /// <param name="card"></param>
    /// <returns></returns>
    bool IsUnnecessaryCard(CardVo card);

    /// <summary>
    /// 是否带有3红桃
    /// </summary>
    /// <param name="selectCards">出的牌</param>
    /// <returns>others|-1</returns>
    CardRuleResult FirstHandValid(List<CardVo> selectCards);

    /// <summary>
    /// 出牌出的，是否带有3红桃
    /// </summary>
    /// <param name="selectCards">出的牌</param>
    /// <param name="lastCards">最后出的牌,可能是null</param>
    /// <returns>others|-1</returns>
    CardRuleResult NewHandValid(List<CardVo> selectCards, CardListVo lastCards);

    /// <summary>
    /// 是否已有可以出的牌，跟着出的有效性判断
    /// </summary>
    /// <param name="selectCards">出的牌</param>
    /// <param name="lastCards">最后出的牌,可能是null</param>
    /// <returns>others|-1</returns>
    CardRuleResult FollowHandValid(List<CardVo> selectCards, CardListVo lastCards);
}
