/*
 * Plain data holder for a coin count, player name and down time.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyBoxCallBack
{
  public int coinNum = 0;
  public string playerName = string.Empty;
  public int downTime = 0;
}
