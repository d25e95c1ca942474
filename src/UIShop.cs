/*
 * Skin shop that builds one ShopSkinItem per configured skin on Start, selects the skin in use and
 * scrolls the grid to it. SetSkinSelect updates the lock, price or mission panel and previews the
 * skin. When the skin is owned it also becomes the used skin, and the selected and used items are
 * tracked separately. Buying a locked coin skin spends coins, grants the skin and reselects it.
 * Closing restores the preview to the used skin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIShop : UIWindowBase
{
    public ShopSkinItem Obj_SkinItem;
    public RectTransform Root_Top;
    public Animation Root_TopTips;
    public Animation Root_Lock;

    public GameObject Obj_Lock;
    public GameObject Obj_Unlock;

    public GameObject Obj_UnlockTips;

    public ScrollRect m_Scroll;

    public Text Label_Price;
    public Text Label_MissionInfo;
    public Text Label_TopTips;

    public Button Btn_BuySkin;

    public static UIShop Instance { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        // Instance points to the most recently awakened shop and is set before Start runs.
        Instance = this;
    }

    private PlayerInfoItem m_InfoItem;

    private ShopSkinItem m_CurrentSkinItem;
    private ShopSkinItem m_CurrentUseItem;

    private List<ShopSkinItem> List_Skin = new List<ShopSkinItem>();

    private void Start()
    {
        m_InfoItem = UIManager.CreatPlayerInfoItem(Root_Top);
        m_InfoItem.Init(null, null);
        var skinKey = GameData.GetSkinUse();
        int useIndex = 0;
        for (int i = 0; i < SkinSetting.Instance.Skins.Length; i++)
        {
            var skinItem = Instantiate(Obj_SkinItem, m_Scroll.content);
            skinItem.Init(SkinSetting.Instance.Skins[i]);

            // If no skin key matches, useIndex stays 0 and no item starts selected.
            if (SkinSetting.Instance.Skins[i].Key == skinKey)
            {
                useIndex = i;
                SetSkinSelect(skinItem);
                m_CurrentUseItem = skinItem;
            }
            else
            {
                skinItem.IsSelect = false;
            }
            List_Skin.Add(skinItem);
        }

        StartCoroutine(MoveToSelect(useIndex));
    }

    public override void Close()
    {
        base.Close();
        // SetSkinSelect previews unowned skins too, so this resets the shown skin to the one
        // actually in use.
        GameManager.Instance.SetShowSkin(SkinSetting.Instance.GetSkinData(GameData.GetSkinUse()));
    }

    public void SetSkinSelect(ShopSkinItem skin)
    {
        if (skin.IsLock)
        {
            Root_Lock.gameObject.SetActive(true);
            Obj_Lock.SetActive(true);
            Obj_Lock.GetComponent<Image>().color = Color.white;
            Obj_Unlock.SetActive(false);
            Obj_UnlockTips.SetActive(false);

            switch (skin.m_Config.ShopType)
            {
                case ESkinShopType.Coin:
                    Label_MissionInfo.transform.parent.gameObject.SetActive(false);
                    Btn_BuySkin.gameObject.SetActive(true);
                    Label_Price.text = string.Empty + skin.m_Config.Price;
                    // The price turns red when the player has fewer coins than it.
                    Label_Price.color = GameData.GetCoin() >= skin.m_Config.Price ? Color.white : Color.red;
                    break;
                case ESkinShopType.Mission:
                    //lock
                    Label_MissionInfo.transform.parent.gameObject.SetActive(true);
                    Btn_BuySkin.gameObject.SetActive(false);
                    // The mission text is the localized string keyed by the unlock type's number,
                    // formatted with UnlockValue.
                    Label_MissionInfo.text = string.Format(LocalizationSetting.Instance.GetString(string.Empty + (int)skin.m_Config.UnlockType), skin.m_Config.UnlockValue);
                    break;
                default:
                    break;
            }
        }
        else
        {
            Root_Lock.gameObject.SetActive(true);
            Obj_Lock.SetActive(false);
            Obj_Unlock.SetActive(false);
            Obj_UnlockTips.SetActive(false);
            Btn_BuySkin.gameObject.SetActive(false);
            Label_MissionInfo.transform.parent.gameObject.SetActive(false);
        }

        // Only owned skins become the used skin. They take over from the previous used item, whose
        // highlight is cleared.
        if (SkinManager.Instance.CheckOwnSkin(skin.m_Config))
        {
            GameData.SetSkinUse(skin.m_Config.Key);
            if (m_CurrentUseItem != null)
            {
                m_CurrentUseItem.IsSelect = false;
            }
            m_CurrentUseItem = skin;
        }

        GameManager.Instance.SetShowSkin(skin.m_Config, false);


        if (m_CurrentSkinItem != null)
        {
            m_CurrentSkinItem.IsSelect = false;
        }
        m_CurrentSkinItem = skin;
        m_CurrentSkinItem.IsSelect = true;
    }

    public void ButtonEvent_Close()
    {
        Common.PlaySoundEffect("Common:button");
        Close();
    }

    public void ButtonEvent_BuySkin()
    {
        // Buying needs a selected, locked item. Too few coins plays the tips and lock shake
        // animations and changes nothing.
        if (m_CurrentSkinItem == null || m_CurrentSkinItem.IsLock == false)
        {
            return;
        }

        if (GameData.GetCoin() < m_CurrentSkinItem.m_Config.Price)
        {
            //coin not enough
            Root_TopTips.Play();
            Root_Lock.Play("UIShop_Lock_Shake");
            return;
        }

        //buy
        m_CurrentSkinItem.IsLock = false;
        // SetCoin receives the negated price. SetSkinSelect is then called again so the now-owned
        // skin becomes the used one.
        GameData.SetCoin(-m_CurrentSkinItem.m_Config.Price);
        SkinManager.Instance.AddSkin(ESkinLimitType.Own, m_CurrentSkinItem.m_Config.Key, 1, ESkinUnlockTypeMT.CoinBuy);
        m_CurrentSkinItem.UpdateSkinState();
        SetSkinSelect(m_CurrentSkinItem);
        Root_Lock.Play("UIShop_Lock_Unlock");
        Common.PlaySoundEffect("Common:button");
    }


    private IEnumerator MoveToSelect(int index)
    {
        // Waits for end of frame so the grid layout has sized the content; List_Skin needs at
        // least one item.
        yield return new WaitForEndOfFrame();

        var spacing = m_Scroll.content.GetComponent<GridLayoutGroup>().spacing.y;

        //main view
        var viewRect = m_Scroll.GetComponent<RectTransform>().rect;
        // scollHeigh is the view height less one item and one spacing. contentHeigh is the content
        // height less one item, one spacing and scollHeigh.
        float scollHeigh = viewRect.height - List_Skin[List_Skin.Count - 1].m_Rect.rect.height - spacing;

        //content view
        var contentRect = m_Scroll.content.rect;
        float contentHeigh = contentRect.height - List_Skin[List_Skin.Count - 1].m_Rect.rect.height - spacing - scollHeigh;

        // index / 3 is integer division, so the grid is treated as three columns per row. Index 7
        // with item height 200 and spacing 20 gives row 2 and preHeigh 440, and with contentHeigh
        // 1100 endValue is 1 - 0.4 = 0.6.
        float preHeigh = index / 3 * (List_Skin[0].m_Rect.rect.height + spacing);

        //move anim
        float endValue = Mathf.Clamp(1f - (preHeigh / contentHeigh), 0, 1);
        float startValue = m_Scroll.verticalNormalizedPosition;
        float duration = 0.3f;
        // Eases the scroll from its current position to endValue over 0.3 s of unscaled time.
        yield return new WaitWhile(() =>
        {
            duration -= Time.unscaledDeltaTime;
            m_Scroll.verticalNormalizedPosition = Mathf.Lerp(startValue, endValue, 1f - (duration / 0.3f));
            return duration > 0;
        });
    }
}
