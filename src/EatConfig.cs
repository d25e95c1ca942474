/*
 * One eating level: the score needed to level up, the total score, a scale and the matching size
 * data.
 */
using UI.Localization;
using UnityEngine;

[CreateAssetMenu(menuName = "Game Config/Eat Config")]
public class EatConfig : ScriptableObject
{
    public int Lv;         //等级
    public int NeedScore;  //升级所需分数
    public int TotalScore; //获得的总分数
    public float Scale;    //缩放规则
    public SizeConfig SizeData; //体型数据
}
