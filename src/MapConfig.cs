/*
 * Describes one map: display key, sort index, scene to load, price and icon, plus size hints that
 * each pair a size with a localized title and icons.
 */
using UI.Localization;
using UnityEngine;

[CreateAssetMenu(menuName = "Game Config/Map Config")]
public class MapConfig : ScriptableObject
{
    public string Key;//地图名字
    public int Index;//排序
    public ESceneType SceneType;//场景类型
    public string SceneName;//场景名字
    public int Price = 0;//价格
    public Sprite Icon;//地图图片
    [Space]
    public MapSizeHint[] SizeHint;
}

[System.Serializable]
public class MapSizeHint
{
    public float Size;
    public LocalizatoinConfig Title;
    public Sprite[] Icon = new Sprite[3];
}
