/*
 * Holds the sprite names for rank badges and change arrows; ImgRankBg's length limits which ranks
 * get medals.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RankConst {

    //排名图片
    public static string[] ImgRankBg = new string[]{ "rank_1", "rank_2", "rank_3" };

    //排名无效图片
    public static string ImgRankInvalid = "rank_4";

    //排名更换Up图片
    public const string RankChangImg_Up = "ty_img_phb_up";

    //排名更换Down图片
    public const string RankChangImg_Down = "ty_img_phb_down";

}
