using UnityEngine;

/// <summary>
/// 商品模板: the store product of each key.
/// </summary>
[CreateAssetMenu(menuName = "Game Config/Store Template")]
public class StoreTemplate : ScriptableObject
{
    private static StoreTemplate _Instance;

    public Template[] m_Templates;

    public static StoreTemplate Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = Resources.Load<StoreTemplate>("Store Template");
            }
            return _Instance;
        }
    }

    /// <summary>
    /// The template with the key, or null.
    /// </summary>
    public static Template Tem(string key)
    {
        return System.Array.Find(Instance.m_Templates, x => x.Key == key);
    }

    [System.Serializable]
    public class Template
    {
        public string Key;
        public string IapId;
    }
}
