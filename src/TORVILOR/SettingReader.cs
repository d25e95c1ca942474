using UnityEngine;

namespace TORVILOR
{
    /// <summary>
    /// Gives one shared instance of a settings asset, made on first use.
    /// </summary>
    public abstract class IScriptableObjectReader<TReader, TAsset> where TAsset : ScriptableObject
    {
        private static TAsset _ScriptableObject;

        public static TAsset ScriptableObject
        {
            get
            {
                if (_ScriptableObject == null)
                {
                    _ScriptableObject = UnityEngine.ScriptableObject.CreateInstance<TAsset>();
                }
                return _ScriptableObject;
            }
        }
    }

    public class SettingReader : IScriptableObjectReader<SettingReader, SettingAsset>
    {
    }

    /// <summary>
    /// Runtime settings; Language is set from the system language at start.
    /// </summary>
    public class SettingAsset : ScriptableObject
    {
        public SystemLanguage Language = SystemLanguage.English;
    }
}
