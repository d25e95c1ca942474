/*
 * One playable level: game mode, map, AI difficulty groups, match length, player count and a
 * minimum move speed.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game Config/Level Config")]
public class LevelConfig : ScriptableObject
{
    public EGameType GameType;  //游戏模式
    public MapConfig Map;       //地图
    [Space]
    public LvAIConfig[] LvAIConfigAsset;
    [Space(10)]
    public int GameTime = 120;  //游戏时间
    public int MaxPlayerNum = 1;//进入游戏的玩家数量
    public float MoveMinSpeed = 22.5f;//最小的速度
}
