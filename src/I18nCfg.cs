using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The language table: rows of I18N (a key and its text in every language) from the i18n
/// config. It loads on first use, since the loading screen needs its texts before the other
/// tables are loaded.
/// </summary>
public class I18nCfg
{
	public static string NetNotavailable { get { return GetI18nWithLang("txt_net_notavailable"); } }
	public static string ConnectServer { get { return GetI18nWithLang("txt_connect_server"); } }
	public static string ConnectServerFailed { get { return GetI18nWithLang("txt_connect_server_failed"); } }
	public static string ContactService { get { return GetI18nWithLang("txt_contact_service"); } }
	public static string ServerMaintenance { get { return GetI18nWithLang("txt_server_maintenance"); } }
	public static string UpdateFailed { get { return GetI18nWithLang("txt_update_failed"); } }
	public static string VersionTooLow { get { return GetI18nWithLang("txt_version_too_low"); } }
	public static string AccountInit { get { return GetI18nWithLang("txt_account_init"); } }
	public static string AccountLogin { get { return GetI18nWithLang("txt_account_login"); } }
	public static string AccountLoginFailed { get { return GetI18nWithLang("txt_account_login_failed"); } }
	public static string ChenckUpdate { get { return GetI18nWithLang("txt_check_update"); } }
	public static string LoadingAgain { get { return GetI18nWithLang("txt_loading_again"); } }
	public static string LoadingCfg { get { return GetI18nWithLang("txt_loading_cfg"); } }
	public static string StartGame { get { return GetI18nWithLang("txt_start_game"); } }
	public static string UpdateAsset { get { return GetI18nWithLang("txt_update_asset"); } }
	public static string UpdateAssetSize { get { return GetI18nWithLang("txt_update_asset_size"); } }
	public static string WarmReminder { get { return GetI18nWithLang("txt_warm_reminder"); } }

	public static void Init()
	{
		var i18n = new Dictionary<string, LanguageVo>();
		foreach (var row in MgrHelper.Cfg.LoadCfg2List<I18N>("i18n"))
		{
			i18n[row.id] = row.txt;
		}
		m_i18n = i18n;
	}

	/// <summary>
	/// Returns a copy, since MultLanguageUtil.Format changes the LanguageVo it is given. An
	/// unknown key gives the key itself in every language.
	/// </summary>
	public static LanguageVo GetI18n(string key)
	{
		if (m_i18n == null)
		{
			Init();
		}
		LanguageVo txt;
		if (m_i18n.TryGetValue(key, out txt))
		{
			return new LanguageVo(txt);
		}
		Debug.LogWarning("i18n key not found: " + key);
		return new LanguageVo(key);
	}

	/// <summary>
	/// The text of the key in the current language.
	/// </summary>
	public static string GetI18nWithLang(string key)
	{
		return MultLanguageUtil.Get(GetI18n(key));
	}

	static Dictionary<string, LanguageVo> m_i18n;
}
