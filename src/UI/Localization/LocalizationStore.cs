/*
 * Shows a store item's price: at Awake it looks up the StoreTemplate entry for m_key and writes
 * the price that Common returns for its IapId into the Text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Localization
{
    public class LocalizationStore : MonoBehaviour
    {
        [SerializeField]
        private Text m_Text;

        public string m_key;

        private void Awake()
        {
            m_Text.text = Common.GetProductPriceByIapId(StoreTemplate.Tem(m_key).IapId);
        }

        private void Reset()
        {
            // Binds the Text on this GameObject when the component is added or reset in the
            // editor.
            m_Text = gameObject.GetComponent<Text>();
        }
    }
}
