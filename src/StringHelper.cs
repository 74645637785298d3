/*
 * Static helpers turn a user's level and experience into a fill ratio using a proxy fetched from
 * the app facade, and turn a coin count into a localized short form scaled by ten thousand or a
 * hundred million.
 */
using UnityEngine;
using UnityEngine.UI;

public class StringHelper
{
    public static float ExpFillAmount(BriefUserInfoVo info)
    {
  
        ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        if (servProxy != null)
        {
            return servProxy.GetLeveExpRatio(info.level, info.exp);
        }
        // With no proxy registered, the bar shows as full.
        return 1f;
    }
    
    public static LanguageVo GetCoinString(long coin)
    {
        // Counts below 10000 keep their plain digits.
        LanguageVo tempStr = new LanguageVo(coin.ToString(), string.Empty, string.Empty, string.Empty);
        if (coin >= 100000000)
        {
            // Integer division truncates, so 250000000 formats as 2.
            tempStr =  MultLanguageUtil.Format(I18nCfg.GetI18n("txt_hundred_million"), coin / 100000000);

        }
        else if (coin >= 10000)
        {
            tempStr = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_ten_thousand"), coin / 10000);

        }
 
        return tempStr;
    }

}
