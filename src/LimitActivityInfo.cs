/*
 * Shape of the limit activity list response: result wraps the activity entries, each with an id, a
 * type string and start and end times.
 */
using System.Collections.Generic;

public class LimitActivityInfo
{
	//返回的结果集
	public LimitActivityInfoResult result;

	public LimitActivityInfo ()
	{
		
	}
}

public class LimitActivityInfoResult
{
	//限时活动
	public List<LimitActivityVo> activity;
	public LimitActivityInfoResult() { }
}

public class LimitActivityVo
{
	//id
	public int id;
	//活动类型
	public string type;
	//开始时间
	public int startDateline;
	//结束时间
	public int endDateline;
	public LimitActivityVo() { }
}
