using UnityEngine;
using UnityEngine.UI;


public class ShopSkinItem : MonoBehaviour
{

    public RectTransform m_Rect;
    public Image Im_BG;
    public Image Im_Select;
    public Image Im_Icon;
    public Image Im_Tick;
    public Text Label_State;
    public Text Label_Price;
    public Button m_Button;
    public Slider m_SliderMission;

    /// <summary>
    /// Backgrounds by index: 0 for owned or coin-priced skins, 1 for the owned skin currently in
    /// use, 2 for mission-unlocked skins.
    /// </summary>
    public Sprite[] m_SpriteBG;

    public SkinConfig m_Config;


    public bool IsSelect
    {
        set
        {
            // A selected item cannot be clicked again, since its button is disabled while the
            // frame shows.
            Im_Select.gameObject.SetActive(value);
            m_Button.interactable = !value;
            if (SkinManager.Instance.CheckOwnSkin(m_Config))
            {
                // The in-use check compares the stored skin key, so it can differ from the
                // selection itself.
                bool use = GameData.GetSkinUse() == m_Config.Key;
                // An owned but unused skin falls back to its cached background.
                Im_BG.sprite = use ? m_SpriteBG[1] : m_UnuseBG;
                Label_State.text = LocalizationSetting.Instance.GetString(use ? "2062" : "2063");
                Im_Tick.gameObject.SetActive(use);
            }
            else
            {
                // Unowned skins keep the background from UpdateSkinState and never show the tick
                // or change the state label.
                Im_BG.sprite = m_UnuseBG;
                Im_Tick.gameObject.SetActive(false);
            }

        }
        get
        {
            // Selection is read back from the frame's visibility rather than from a stored field.
            return Im_Select.gameObject.activeSelf;
        }
    }

    private bool b_islock;
    public bool IsLock
    {
        get
        {
            return b_islock;
        }
        set
        {
            b_islock = value;
            Im_Icon.color = value ? Color.gray : Color.white;
        }
    }

    /// <summary>
    /// Set only by UpdateSkinState, so Init must run before IsSelect is assigned.
    /// </summary>
    private Sprite m_UnuseBG;

    public void Init(SkinConfig config)
    {
        m_Config = config;
        Im_Icon.sprite = m_Config.Icon;
        // The lock tint is decided only here; UpdateSkinState does not refresh it after a
        // purchase.
        IsLock = !SkinManager.Instance.CheckOwnSkin(m_Config);
        Label_Price.text = string.Empty + m_Config.Price;
        UpdateSkinState();
    }



    public void UpdateSkinState()
    {
        if (SkinManager.Instance.CheckOwnSkin(m_Config))
        {
            Im_BG.sprite = m_SpriteBG[0];
            Label_State.gameObject.SetActive(true);
            Label_Price.gameObject.SetActive(false);
            m_SliderMission.gameObject.SetActive(false);
        }
        else
        {
            switch (m_Config.ShopType)
            {
                case ESkinShopType.Coin:
                    Im_BG.sprite = m_SpriteBG[0];
                    // The price turns red when coins fall short, e.g. 80 coins against a price of
                    // 100.
                    Label_Price.color = GameData.GetCoin() >= m_Config.Price ? Color.white : Color.red;
                    Label_State.gameObject.SetActive(false);
                    Label_Price.gameObject.SetActive(true);
                    m_SliderMission.gameObject.SetActive(false);
                    break;
                case ESkinShopType.Mission:
                    Im_BG.sprite = m_SpriteBG[2];
                    Label_State.gameObject.SetActive(false);
                    Label_Price.gameObject.SetActive(false);
                    m_SliderMission.gameObject.SetActive(true);
                    // Multiplying by 1f forces float division: progress 3 of an unlock value of 10
                    // gives 0.3 instead of 0.
                    m_SliderMission.value = SkinManager.Instance.GetMissionValue(m_Config.UnlockType) * 1f / m_Config.UnlockValue;
                    break;
                // Other shop types leave the background and labels as they were.
                default:
                    break;
            }
        }
        // Cache the background chosen here so IsSelect can restore it.
        m_UnuseBG = Im_BG.sprite;
    }
    public void ButtonEvent_Select()
    {
        UIShop.Instance.SetSkinSelect(this);
        Common.PlaySoundEffect("Common:button");
    }
}
