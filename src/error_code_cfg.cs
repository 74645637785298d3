/*
 * Holds server error-code texts in a list loaded from "error_code" and resolves a key by linear
 * search, where the first matching entry wins.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;

public class ErrorCodeCfg
{	
	public ErrorCodeCfg()
	{
	}

	public static void Init()
	{
		string cfgId = "error_code";

		// Init replaces the whole list instead of clearing and refilling it.
		m_msgErrorCode = MgrHelper.Cfg.LoadCfg2List<MsgErrorCodeVo>(cfgId);
	}

	public static string GetErrorCodeWithLang(string key)
	{
		foreach(var node in m_msgErrorCode)
		{
			if(node.key == key)
			{
				// English, simplified Chinese and traditional Chinese each pick their own field,
				// and any other language also uses the traditional text.
				if(SettingUtil.GetLang() == enLang.EN)
				{
					return node.txt.en;
				}
				else if(SettingUtil.GetLang() == enLang.Zh_CN)
				{
					return node.txt.cn;
				}
				else if(SettingUtil.GetLang() == enLang.Zh_TW)
				{
					return node.txt.tw;
				}
				else
				{
					return node.txt.tw;
				}
			}
		}

		// An unknown key yields a readable placeholder; for example, key "E1" gives "not find E1
		// key error code text". GetErrorCode returns null in the same case.
		return string.Format("not find {0} key error code text", key);
	}

	public static LanguageVo GetErrorCode(string key)
	{
		foreach(var node in m_msgErrorCode)
		{
			if(node.key == key)
			{
				return node.txt;
			}
		}

		return null;
	}
	
	static List<MsgErrorCodeVo> m_msgErrorCode = new List<MsgErrorCodeVo>();
}
[System.Serializable]
public class MsgErrorCodeVo
{
	[SerializeField]
	public string key;
	[SerializeField]
	public LanguageVo txt;
}
