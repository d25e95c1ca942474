/*
 * Keeps an array of map configs in a Unity asset, loaded from Resources on first access, and looks
 * one up by scene name.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game Config/Map Setting")]
public class MapSetting : ScriptableObject
{
    private static MapSetting _Instance;

    public static MapSetting Instance
    {
        get
        {
            if(_Instance == null)
            {
                _Instance = Resources.Load<MapSetting>("Map Setting");
            }           

            return _Instance;
        }
    }

    public MapConfig[] m_Configs;

    public MapConfig GetConfigBySceneName(string name)
    {
        foreach(var c in m_Configs)
        {
            if(c.SceneName == name)
            {
                return c;
            }
        }

        // Null means no config's SceneName matched exactly, so callers must check the result.
        return null;
    }
}
