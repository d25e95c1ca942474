/*
 * Base for assets that store one translation per language in separate fields. A derived type
 * builds a language-to-field map once with CreateTranslationFieldMap. Reads and writes then go
 * through reflection on that map, and reads fall back to DefaultLanguage.
 */
using TORVILOR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UI.Localization
{
    public abstract class LocalizationObject<TValue> : ScriptableObject
    {
        public abstract SystemLanguage DefaultLanguage { get; }
        protected abstract Dictionary<SystemLanguage, FieldInfo> TranslationFieldMap { get; }

        protected static Dictionary<SystemLanguage, FieldInfo> CreateTranslationFieldMap<TLocalizedObject>()
        {
            // Takes only public instance fields of exactly type TValue that carry
            // LocalizationFieldAttribute; two fields tagged with the same language make
            // ToDictionary throw an ArgumentException.
            return typeof(TLocalizedObject).GetFields()
                .Where(fi => !fi.IsStatic && fi.FieldType == typeof(TValue))
                .Select(fi => new
                {
                    fieldInfo = fi,
                    attribute = Attribute.GetCustomAttribute(fi, typeof(LocalizationFieldAttribute)) as LocalizationFieldAttribute,
                })
                .Where(o => o.attribute != null)
                .ToDictionary(o => o.attribute.SystemLanguage, o => o.fieldInfo);
        }

        public TValue GetTranslation()
        {
            // All three Chinese variants share the Chinese field, and every other language setting
            // falls back to English.
            switch (SettingReader.ScriptableObject.Language)
            {
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                case SystemLanguage.Chinese:
                    return GetTranslation(SystemLanguage.Chinese);
            }
            return GetTranslation(SystemLanguage.English);
        }

        public TValue GetTranslation(SystemLanguage language)
        {
            FieldInfo fi;
            if (!TranslationFieldMap.TryGetValue(language, out fi))
                fi = TranslationFieldMap[DefaultLanguage];
            return (TValue)fi.GetValue(this);
        }

        public void SetTranslation(SystemLanguage language, TValue value)
        {
            FieldInfo fi;
            // A language with no mapped field is ignored without error.
            if (TranslationFieldMap.TryGetValue(language, out fi))
                fi.SetValue(this, value);
        }

        /// <summary>
        /// Lets an instance be used wherever TValue is expected, resolving to the text for the
        /// current language.
        /// </summary>
        public static implicit operator TValue(LocalizationObject<TValue> localizedObject)
        {
            return localizedObject.GetTranslation();
        }
    }
}
