/*
 * Component holding a remaining-card statistics flag and the player it was built for.
 */
using UnityEngine;

public class B2AI : MonoBehaviour
{
    public bool StatisticsCards = true;  /// 统计剩牌
	private Player m_Player;

    public B2AI(Player player) {
        m_Player = player;
    }
}
