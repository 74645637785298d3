/*
 * Answers table queries through a shared CommonTableProxy fetched at construction, forwarding
 * initialization results to it and reading its enemy list.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Collections.Generic;

public class CupTableProxy : Proxy, IProxy
{	
	public static string NAME = "CupTableProxy";
	
	CommonTableProxy m_commonTableProxy = null;

	public CupTableProxy() : base(NAME)
	{
		// If the retrieved object is not a CommonTableProxy, the field stays null and later calls
		// throw.
		m_commonTableProxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
		RegisterMessage();
	}

	~CupTableProxy()
	{
	}

	public void OnInit(ClassicTableRespondStatus result)
	{
		m_commonTableProxy.OnInit(result);
	}

	public bool isEnemyRelationship(int uid)
	{
		//是否是自已的仇人
		List<EnemyInfo> listEnemyInfo = m_commonTableProxy.enemys;
		foreach (EnemyInfo v in listEnemyInfo)
		{
			UserProxy myUserProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
			// A uid matches if it is on either side of any entry, and an empty list gives false.
			if (uid == v.uid || uid == v.enemyUid)
			{
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// 注册需要关心的消息和事件
	/// </summary>
	void RegisterMessage()
	{
	}
	/// <summary>
	/// 移除注册的消息和事件
	/// </summary>
	void RemoveMessage ()
	{	
	}
}
