using UnityEngine;

/// <summary>
/// One AI personality: speeds, search ranges, growth and the odds and cooldowns of its flee and
/// seek rolls. Odds are percentages; times are seconds, varied by TimeOffset either way.
/// </summary>
[CreateAssetMenu(menuName = "Game Config/AI Config")]
public class AIConfig : ScriptableObject
{
    [Header("Move")]
    public float DefaultSpeed = 200;    //比玩家大时的速度
    public float OffsetSpeed = 20;      //速度浮动
    public float TurnSpeed = 5;         //转向速度
    [Header("Search")]
    public float SearchPlayerDistance = 600;    //搜索玩家距离
    public float SearchObstacleDistance = 580;  //搜索食物距离
    public float GrowFactor = 1;        //吃东西得分倍数
    [Header("Flee & Seek")]
    public int FleeOdds = 50;           //逃跑几率
    public float FleeCD = 3;            //逃跑判定冷却
    public int SeekOdds = 50;           //追击玩家几率
    public int SeekAIOdds = 50;         //追击AI几率
    public float SeekMasterTime = 5;    //追击时长
    public float SeekMasterCD = 5;      //追击冷却
    public float TimeOffset = 1;        //时间浮动
}
