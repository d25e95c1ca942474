/*
 * Chooses between a Chinese and an English sprite from the language in SettingReader's settings
 * and assigns it to an Image once, at Start. It can then resize the Image to the sprite's native
 * size.
 */
using TORVILOR;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Localization
{
    public class LocalizationSprite : MonoBehaviour
    {
        [SerializeField]
        private Image m_Image;

        [SerializeField]
        private bool m_IsSetNativeSize;

        [SerializeField]
        private Sprite m_EnglishSprite;

        [SerializeField]
        private Sprite m_ChineseSprite;

        void Start()
        {
            m_Image.sprite = GetLocalizationSprite();
            // Runs after the sprite is assigned, so the native size is taken from the chosen
            // sprite.
            if (m_IsSetNativeSize) m_Image.SetNativeSize();
        }

        private Sprite GetLocalizationSprite()
        {
            // Any Chinese variant selects the Chinese sprite; every other language gets the
            // English one.
            switch (SettingReader.ScriptableObject.Language)
            {
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                case SystemLanguage.Chinese:
                    return m_ChineseSprite;
            }
            return m_EnglishSprite;
        }

        [System.Serializable]
        private class LocalSprite
        {
            public Sprite sprite;
            public SystemLanguage systemLanguage = SystemLanguage.Chinese;
        }

        void Reset()
        {
            // Runs when the component is added or reset in the editor and binds the Image on the
            // same GameObject.
            m_Image = GetComponent<Image>();
        }

    }
}
