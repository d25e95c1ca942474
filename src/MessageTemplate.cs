using UI.Localization;
using UnityEngine;

/// <summary>
/// 消息模板: texts by key, such as the local notifications.
/// </summary>
[CreateAssetMenu(menuName = "Game Config/Message Template")]
public class MessageTemplate : ScriptableObject
{
    private static MessageTemplate _Instance;

    public Template[] m_Templates;

    public static MessageTemplate Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = Resources.Load<MessageTemplate>("Message Template");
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
        public LocalizatoinConfig Text;
    }
}
