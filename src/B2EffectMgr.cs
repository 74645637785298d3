using UnityEngine;

/// <summary> 牌型特效播放管理类. </summary>
public class B2EffectMgr
{
    public B2EffectMgr() {
		
	}
	
    /// <summary>
    /// 播放特效
    /// </summary>
    /// <param name="rule"></param>
    public static void Play(enB2Rule rule) {
		// Rules with no case here, such as Pass, Flush and StraightWith13, play no effect and fall
		// through silently.
		switch(rule) {
			case enB2Rule.Single:
				Single();
				break;
			case enB2Rule.Pair:
				Pair();
				break;
			case enB2Rule.Three:
				Three();
				break;
			case enB2Rule.Straight:
				Straight();
				break;
			case enB2Rule.Gourd:
				Gourd();
				break;
			case enB2Rule.FourWithSingle:
				FourWithSingle();
				break;
			case enB2Rule.StraightFlush:
				StraightFlush();
				break;
		}
    }
	
    /// <summary> 播放特效 单张 </summary>
    public static void Single() {
		
	}
    
    /// <summary> 播放特效 对子 </summary>
    public static void Pair() {
		
	}
	
    /// <summary> 播放特效 三条 </summary>
    public static void Three() {
		
	}
    
    /// <summary> 播放特效 顺子 </summary>
    public static void Straight() {
		
	}

    /// <summary> 播放特效 葫芦 </summary>
    public static void Gourd() {
		
	}

    /// <summary> 播放特效 四带一 </summary>
    public static void FourWithSingle() {
		
	}

    /// <summary> 播放特效 同花顺 </summary>
    public static void StraightFlush() {
		
	}
}
