/*
 * Writes the current-language text of a LocalizatoinConfig into a Text component when the object
 * wakes, in edit mode too, and on demand from the context menu.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Localization
{
    [ExecuteInEditMode]
    public class LocalizationText : MonoBehaviour
    {
        public Text m_Text;

        public LocalizatoinConfig m_Localization;

        private void Awake()
        {
            RefreshText();
        }

        private void RefreshText()
        {
            // Without a config the Text keeps whatever it already shows.
            if (m_Localization != null)
            {
                m_Text.text = m_Localization.GetTranslation();
            }
        }

        void Reset()
        {
        }

        /// <summary>
        /// Lets the text be refreshed by hand in the editor after the config or the language
        /// changes.
        /// </summary>
        [ContextMenu("Set Config To Text")]
        void SetConfigToText()
        {
            if (m_Localization != null)
            {
                m_Text.text = m_Localization.GetTranslation();
            }
        }
    }
}
