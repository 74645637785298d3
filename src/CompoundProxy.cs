/*
 * Sends a compound request carrying a formula id and item ids. The reply's reward list becomes the
 * body of a VIEW_COMPOUND_RES notification, where a null list reads as failure, and the optional
 * callback runs after that.
 */
using System;
using System.Collections.Generic;

public class CompoundProxy : Proxy, IProxy
{

	public CompoundProxy ()
		:base(NAME)
	{
		
	}

	~CompoundProxy()
	{
	}

	public override void OnRegister ()
	{
		base.OnRegister ();
	}
	public override void OnRemove ()
	{
		base.OnRemove ();
	}


	public static  string NAME = "CompoundProxy";


	public void ItemCompoundReq(int formulaId,List<int> items,Action callback = null){
		ItemCompoundReq req = new ItemCompoundReq ();
		req.formulaId = formulaId;
		req.items = items;
		NetHelper.Instance.Send<ItemCompoundRes> ("itemCompound", req, (res) => {
			((INotifier)AppFacade.Instance).SendNotification("VIEW_COMPOUND_RES",res.result);
			if(callback != null){
				callback();
			}
		});
	}
}
