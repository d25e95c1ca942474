/*
 * Marks a field as holding the translation for one SystemLanguage, so LocalizationObject can map
 * languages to fields through reflection.
 */
using System;
using UnityEngine;

namespace UI.Localization
{
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizationFieldAttribute : Attribute
    {
        public LocalizationFieldAttribute(SystemLanguage systemLanguage)
        {
            SystemLanguage = systemLanguage;
        }

        public SystemLanguage SystemLanguage;
    }
}
