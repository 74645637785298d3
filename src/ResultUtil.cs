/*
 * Turns an integer time into its plain decimal text, so 30 becomes "30".
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class ResultUtil
{ 
	public ResultUtil()
    {
	}
    //续费多长时间
    public static string GetGameContinueText(int time)
    {
        string reConnect = string.Empty;
        reConnect = string.Format("{0}", time);
        return reConnect;
    }

}
