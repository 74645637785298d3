/*
 * Loads the "bubble" config rows and indexes them by text key, so GetDesc maps a key to its
 * localized description. Unknown keys, and any call before Init, return null.
 */
using System.Collections.Generic;
using UnityEngine;

public class BubbleCfg
{	
	public BubbleCfg()
	{
	}

	public static void Init()
	{
		string cfgId = "bubble";
		List<BubbleNativeCfgVo> infoList = MgrHelper.Cfg.LoadCfg2List<BubbleNativeCfgVo>(cfgId);
		InitData(infoList);
	}

	private static void InitData(List<BubbleNativeCfgVo> list)
	{
		m_bubbleNativeCfg.Clear();
		foreach (var itemVo in list)
		{
			// Keys must be unique, because a repeated txt_key makes Add throw.
			m_bubbleNativeCfg.Add(itemVo.txt_key, itemVo);
		}
	}
	
	public static LanguageVo GetDesc(string txtKey)
	{
		if (m_bubbleNativeCfg.ContainsKey(txtKey))
		{
			return m_bubbleNativeCfg[txtKey].desc;
		}
		return null;
	}
	
	static	Dictionary<string, BubbleNativeCfgVo> m_bubbleNativeCfg = new Dictionary<string, BubbleNativeCfgVo>();
}
[System.Serializable]
public class BubbleNativeCfgVo
{
	[SerializeField] public string txt_key;

    [SerializeField]
    public LanguageVo desc;
}
