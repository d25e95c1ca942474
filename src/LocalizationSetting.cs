/*
 * Holds the list of localization configs as an asset loaded from Resources and answers lookups.
 * OnEnable indexes the configs by asset name, GetString reads that index, and GetConfig scans the
 * list by translated text.
 */
using System.Collections.Generic;
using UI.Localization;
using UnityEngine;


[CreateAssetMenu(menuName = "Game Config/Localization Setting")]
public class LocalizationSetting : ScriptableObject
{
    private static LocalizationSetting _Instance;

    [SerializeField]
    List<LocalizatoinConfig> m_Configs = new List<LocalizatoinConfig>();
    /// <summary>
    /// Filled only in OnEnable, so configs added to m_Configs later are not reachable through
    /// GetString; a repeated asset name keeps the last config in the list.
    /// </summary>
    Dictionary<string, LocalizatoinConfig> Dic_Config = new Dictionary<string, LocalizatoinConfig>();

    private const string LOCALIZATION_LOST = "Error-Localization Lost: ";

    public static LocalizationSetting Instance
    {
        get
        {
            // Loaded lazily on first access; if no asset named "Localization Setting" exists under
            // a Resources folder, this returns null every time.
            if (_Instance == null)
            {
                _Instance = Resources.Load<LocalizationSetting>("Localization Setting");
            }
            return _Instance;
        }
    }

    private void OnEnable()
    {
        m_Configs.ForEach(x =>
        {
            Dic_Config[x.name] = x;
        });
    }

    public string GetString(string key)
    {
        if (Dic_Config.ContainsKey(key))
        {
            // The stored config becomes a string through the implicit operator of
            // LocalizationObject, which returns the translation for the current language.
            return Dic_Config[key];
        }
        Debug.LogError(LOCALIZATION_LOST + ": " + key);
        // A missing key is logged and the key itself is returned, so the UI shows the raw key
        // instead of failing.
        return key;
    }

    public LocalizatoinConfig GetConfig(string txt)
    {
        foreach (var item in m_Configs)
        {
            // Compares against both the Chinese and the English text, and returns the first config
            // in list order that matches either one, or null when none does.
            if (item.Chinese == txt || item.English == txt)
            {
                return item;
            }
        }
        return null;
    }

    public void AddConfig(LocalizatoinConfig config)
    {
    }

    public void RemoveConfig(LocalizatoinConfig config)
    {
    }

    public void CheckNullValue()
    {
    }

    [ContextMenu("Sort")]
    void SortByID()
    {

    }
}
