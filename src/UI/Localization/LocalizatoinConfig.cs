/*
 * Localized string asset with one English and one Chinese field. The reflection map is built once
 * per type from the LocalizationField attributes, and English is the fallback for any other
 * language.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace UI.Localization
{
    [CreateAssetMenu(menuName = "Game Config/Localization Config")]
    public class LocalizatoinConfig : LocalizationObject<string>
    {
        /// <summary>
        /// Static, so the reflection scan runs once for the type and every instance shares the same
        /// map.
        /// </summary>
        private static readonly Dictionary<SystemLanguage, FieldInfo> FieldMap = CreateTranslationFieldMap<LocalizatoinConfig>();

        [Multiline(10), LocalizationField(SystemLanguage.English)]
        public string English;

        [Multiline(10), LocalizationField(SystemLanguage.Chinese)]
        public string Chinese;

        public override SystemLanguage DefaultLanguage
        {
            get { return SystemLanguage.English; }
        }

        protected override Dictionary<SystemLanguage, FieldInfo> TranslationFieldMap
        {
            get { return FieldMap; }
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are compiled only when
        /// UNITY_EDITOR is defined.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void AddValidateAction(System.Action action)
        {
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void RemoveValidateAction(System.Action action)
        {
        }

        void Awake()
        {

        }

        void OnDestroy()
        {

        }

        /// <summary>
        /// Hands this asset to the LocalizationSetting asset loaded from Resources.
        /// </summary>
        [ContextMenu("Add To Setting")]
        void AddToSetting()
        {
            LocalizationSetting.Instance.AddConfig(this);
        }
    }
}
