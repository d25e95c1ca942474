using System;
using UnityEngine;

/// <summary>
/// 敏感词库
/// </summary>
[CreateAssetMenu(menuName = "Game Config/Sensitive Word")]
public class SensitiveWord : ScriptableObject
{
    private static SensitiveWord _Instance;

    public string[] m_Words;

    public static SensitiveWord Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = Resources.Load<SensitiveWord>("Sensitive Word");
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Every listed word in the text, in any letter case, becomes as many '*'.
    /// </summary>
    public static string CheckSensitive(string text)
    {
        foreach (var word in Instance.m_Words)
        {
            if (string.IsNullOrEmpty(word))
                continue;
            int index;
            while ((index = text.IndexOf(word, StringComparison.OrdinalIgnoreCase)) >= 0)
            {
                text = text.Substring(0, index) + new string('*', word.Length) + text.Substring(index + word.Length);
            }
        }
        return text;
    }
}
