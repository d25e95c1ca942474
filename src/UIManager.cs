/*
 * Keeps every open UI window in one manager that persists across scenes; later copies destroy
 * themselves. Windows are instantiated from Resources/UI/<EUIName> under m_RootWindow and tracked
 * in List_Window in opening order. Each scene load closes them all and opens the preloading screen
 * or the main menu. The newest entry counts as the top window, and UIWindowBase reads the depth of
 * open windows here to stack new ones. The GDPR consent windows, the warning button and the
 * cross-promotion view are coordinated here too, and the view is polled once a second until it is
 * ready.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;

/// <summary>
///介面Window 管理器，所有的Window都被管理在此
/// </summary>
public class UIManager : MonoBehaviour
{
    public Canvas m_Canvas;
    public Camera m_Camera;
    public RectTransform m_CanvasRect;
    public RectTransform m_RootWindow;
    public RectTransform m_CrossPromoView;
    public GameObject Root_FPS;

    [Header("Properties")]
    public UGUIEvent m_EventTrigger;

    public Button Btn_GDPRWarning;

    /// <summary>
    /// Ordered by opening, so the last element is the top window; entries leave through
    /// RemoveWindow, which UIWindowBase.Close calls, or through CloseAllWindow.
    /// </summary>
    private List<UIWindowBase> List_Window = new List<UIWindowBase>();

    //Static Instance
    public static UIManager Instance { get; private set; }

    private int m_ScreenWidth;

    private int m_ScreenHeigh;

    // ipad使用
    public bool IsPad { get; private set; }

    private void Awake()
    {
        // A second manager, such as one in a reloaded scene, destroys its whole GameObject and
        // returns before subscribing to sceneLoaded, so only the first instance handles scene
        // changes.
        if (Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        SceneManager.sceneLoaded += this.OnSceneLoaded;
        Instance = this;

        Vector2 posOffset = Vector2.zero;
        // 平板检测
        float size = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;
        // The diagonal in inches is the pixel diagonal divided by dpi: 1536 x 2048 at 264 dpi
        // gives 2560 / 264 ≈ 9.7, and anything 7 inches or more counts as a tablet.
        if (size >= 7)
        {
            IsPad = true;
        }
        else
        {
            IsPad = false;
        }

        // Screens taller than 16:9 (1.7777778) move the window root's top edge down 107 units:
        // 1125 x 2436 gives 2.165, so the offset applies.
        if (Screen.height * 1f / Screen.width > 1.7777778f)
        {
            posOffset = new Vector2(0, -107f);
        }
        else
        {
            posOffset = new Vector2(0, 0);
        }

        // offsetMax is the top-right corner offset, so the negative y shrinks the root from the
        // top only.
        m_RootWindow.offsetMax = posOffset;

        //Apply ToggleFPS
        Root_FPS.SetActive(GameSetting.Instance.ShowFPS);

        //显示横幅广告
        AdsMananger.Instance.playBannerAds(AdsMananger.BANNER_TYPE_INDEX.BANNER_INDEX0);
    }

    /// <summary>
    /// Converts a pixel safe-area rect into normalized anchors for the window root: a rect at y 102
    /// with height 2232 on a 2436-pixel-high screen gives anchor y from 102 / 2436 ≈ 0.042 to 2334
    /// / 2436 ≈ 0.958.
    /// </summary>
    void ApplySafeArea(Rect r)
    {
        Vector2 anchorMin = r.position;
        Vector2 anchorMax = r.position + r.size;
        anchorMin.x = anchorMin.x / Screen.width;
        anchorMin.y = anchorMin.y / Screen.height;
        anchorMax.x = anchorMax.x / Screen.width;
        anchorMax.y = anchorMax.y / Screen.height;
        m_RootWindow.anchorMin = anchorMin;
        m_RootWindow.anchorMax = anchorMax;
        Debug.LogFormat("===New safe area applied to {0}: x={1}, y={2}, w={3}, h={4} on full extents w={5}, h={6}",
                 name, r.x, r.y, r.width, r.height, Screen.width, Screen.height);
    }

    private void Start()
    {
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Reads the active scene's build index rather than the loaded scene argument. After all
        // windows close, index 0 opens the preloading screen and every other index opens the main
        // menu.
        switch (SceneManager.GetActiveScene().buildIndex)
        {
            case 0:
                this.CloseAllWindow();
                this.OpenWindow<UIPreloading>(EUIName.Preloading);
                break;
            default:
                this.CloseAllWindow();
                this.OpenWindow<UIMainMenu>(EUIName.MainMenu);
                break;
        }
    }

    /// <summary>
    /// 打开一个UIWindow
    /// </summary>
    /// <typeparam name="T">输入类型</typeparam>
    /// <param name="name">Window的名稱</param>
    public void OpenWindow<T>(EUIName name, Action<T> openEvent = null) where T : UIWindowBase
    {
        // The enum name serves as the prefab path under Resources/UI and as the GameObject name
        // that GetOpenWindow and CheckTopWindow search for.
        UIWindowBase aModel = Resources.Load<UIWindowBase>("UI/" + name.ToString());
        // Instantiate runs the window's Awake before it is added to List_Window, so UIWindowBase
        // sees only the windows already open when it picks its sorting order.
        UIWindowBase window = GameObject.Instantiate(aModel, m_RootWindow);
        window.name = name.ToString();
        window.transform.localPosition = Vector3.zero;
        // The last sibling draws in front of earlier windows under the same root.
        window.transform.SetAsLastSibling();
        List_Window.Add(window);

        if (openEvent != null)
        {
            // The cast throws InvalidCastException if the prefab's window component is not a T.
            openEvent((T)window);
        }
    }

    /// <summary>
    /// 只关闭，不删除
    /// </summary>
    public void RemoveWindow(UIWindowBase win)
    {
        // Only takes the window off the list; the caller destroys the GameObject, as
        // UIWindowBase.Close does.
        List_Window.Remove(win);
    }

    /// <summary>
    /// 取得某个已经开启的UIWindow
    /// </summary>
    public T GetOpenWindow<T>(EUIName name) where T : UIWindowBase
    {
        // Matches by GameObject name, so when two windows share a name the earlier one is
        // returned.
        UIWindowBase window = List_Window.Find(x => x.gameObject.name == name.ToString());
        if (window != null)
        {
            return (T)window;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 取得目前最上层的window
    /// </summary>
    public int GetCurrentWindowDepth()
    {
        if (List_Window.Count > 0)
        {
            // Walks back from the newest window and skips static-depth windows. With windows at 50
            // and 60 it returns 60; with no windows, or only static ones, it returns 0.
            for (int i = List_Window.Count - 1; i >= 0; i--)
            {
                if (List_Window[i].IsStaticDepth == false)
                {
                    return List_Window[i].Depth;
                }
            }
            return 0;
        }
        else
        {
            return 0;
        }
    }

    public bool CheckTopWindow(EUIName win)
    {
        if (List_Window.Count <= 0)
        {
            return false;
        }
        // The top window's name is parsed back into EUIName; a name that is not an enum member
        // makes Enum.Parse throw ArgumentException.
        EUIName eUIName = (EUIName)Enum.Parse(typeof(EUIName), List_Window[List_Window.Count - 1].gameObject.name);

        if (eUIName == win)
        {
            return true;
        }
        return false;
    }


    public void CloseAllWindow()
    {
        // Iterates over a copy because each Close removes its window from List_Window during the
        // loop; the final Clear drops anything left.
        foreach (var window in List_Window.ToArray())
        {
            window.Close();
        }
        List_Window.Clear();
    }

    public void LogWinCount()
    {
        Debug.Log("---> Log Win Count: " + List_Window.Count);
    }

    public void ActiveAllWindow(bool active)
    {
        List_Window.ForEach(x =>
        {
            // Only the CanvasGroup alpha changes; the windows stay open and listed.
            x.Active(active);
        });
    }

    public void CloseWindow<T>(EUIName name) where T : UIWindowBase
    {
        T window = GetOpenWindow<T>(name);
        if (window != null)
        {
            // SendMessage calls Close by name on the GameObject's components, so an override in
            // the window's class runs; nothing happens when the window is not open.
            window.SendMessage("Close");
        }
    }

    public static PlayerInfoItem CreatPlayerInfoItem(Transform parent)
    {
        // The item is instantiated from Resources under parent and is not tracked in List_Window.
        return Instantiate(Resources.Load<PlayerInfoItem>("UI/Unit/PlayerInfo"), parent);
    }

    public void GDPRTipsCheckShow()
    {
        // The tips window opens only if neither the tips nor the gameplay window is open, the user
        // is flagged as an EU user, and ads or analytics consent is still missing.
        if (GetOpenWindow<UIGDPRTips>(EUIName.GDPRTips) == null && GetOpenWindow<UIGamePlay>(EUIName.GamePlay) == null)
        {
            if (GameData.GetGDPR_EUUser())
            {
                if (GameData.GetGDPR_ADS() == false || GameData.GetGDPR_Analytics() == false)
                {
                    OpenWindow<UIGDPRTips>(EUIName.GDPRTips);
                }
            }
        }
    }

    public void ButtonEvent_WarningGDPR(int page)
    {
        Common.PlaySoundEffect("Common:button");
        OpenGDPRWin(page);
    }

    public void OpenGDPR_FirstTime()
    {
        // The verified flag is stored before the window opens, and no second GDPR window opens if
        // one is already shown.
        GameData.SetGDPR_Verify(true);

        if (GetOpenWindow<UIGDPR>(EUIName.GDPR) == null)
        {
            OpenGDPRWin(0, () =>
            {
            });
        }
    }

    public void OpenGDPRWin(int page, Action onClose = null)
    {
        // 隐藏广告
        UIMainMenu winMain = UIManager.Instance.GetOpenWindow<UIMainMenu>(EUIName.MainMenu);
        // Cross-promotion polling and display stop only when the main menu is open beneath the
        // GDPR window.
        if (winMain != null)
        {
            UIManager.CancleCrossAds();
        }

        // The tips window and the warning button are cleared before the full GDPR window opens, so
        // they do not overlap it.
        this.CloseWindow<UIGDPRTips>(EUIName.GDPRTips);
        Btn_GDPRWarning.gameObject.SetActive(false);
        this.OpenWindow<UIGDPR>(EUIName.GDPR, (win) =>
         {
             // On close, the caller's callback runs first. Ads then return only if the main menu
             // is the top window, the tips check runs only outside scene 0, and the warning button
             // is refreshed last.
             win.Open(page, () =>
             {
                 if (onClose != null)
                 {
                     onClose();
                 }

                 //返回的时候显示广告
                 winMain = UIManager.Instance.GetOpenWindow<UIMainMenu>(EUIName.MainMenu);
                 if (winMain != null && UIManager.Instance.CheckTopWindow(EUIName.MainMenu))
                 {
                     UIManager.ShowCrossAds();
                 }

                 var index = SceneManager.GetActiveScene().buildIndex;
                 if (index > 0)
                 {
                     UIManager.Instance.GDPRTipsCheckShow();
                 }

                 CheckShowGDPRWarning();
             });
         });
    }

    public void CheckShowGDPRWarning()
    {
        // During gameplay the warning button is always hidden; otherwise it shows under the same
        // EU-user and missing-consent condition as the tips window.
        if (GameManager.Instance != null && GetOpenWindow<UIGamePlay>(EUIName.GamePlay) != null)
        {
            Btn_GDPRWarning.gameObject.SetActive(false);
        }
        else
        {
            Btn_GDPRWarning.gameObject.SetActive(GameData.GetGDPR_EUUser() && (GameData.GetGDPR_ADS() == false || GameData.GetGDPR_Analytics() == false));
        }
    }

    public static void ShowCrossAds()
    {
        // Nothing is scheduled while the GDPR window is open, so the promotion never covers it.
        UIGDPR winGDPR = UIManager.Instance.GetOpenWindow<UIGDPR>(EUIName.GDPR);
        if (winGDPR != null)
        {
            return;
        }

        // Requires that ads are not removed and that the game was played at least once.
        // ShowCrossPromoView is then polled every second, starting after one second, until the
        // view is ready.
        if (GameData.GetNoAds() == false && GameData.GetTotalPlayTimes() >= 1)
        {
            if (CrossPromoView._instance != null)
            {
                Instance.InvokeRepeating("ShowCrossPromoView", 1.0f, 1.0f);
            }
        }
    }

    public static void CancleCrossAds()
    {
        // Pending polls stop before the view is hidden, so a poll cannot show it again afterwards.
        if (Instance.IsInvoking("ShowCrossPromoView"))
        {
            Instance.CancelInvoke("ShowCrossPromoView");
        }
        if (CrossPromoView._instance != null)
        {
            CrossPromoView._instance.Hide();
        }
    }

    void ShowCrossPromoView()
    {
        // Not ready yet, so the repeating invoke keeps running and tries again a second later.
        if (CrossPromoView._instance.IsReady() == false)
        {
            Debug.Log("####Cross Promo View Not Ready");
            return;
        }

        // CancelInvoke by name stops every scheduled repeat of this method, including repeats from
        // several ShowCrossAds calls.
        base.CancelInvoke("ShowCrossPromoView");
        // The placeholder's size is converted to screen pixels with the canvas scale, so a 300 x
        // 250 sizeDelta at scaleFactor 2 gives 600 x 500. Its position is passed in viewport
        // coordinates from m_Camera, with the z rotation negated.
        float width = m_CrossPromoView.sizeDelta.x * Instance.m_Canvas.scaleFactor;
        float height = m_CrossPromoView.sizeDelta.y * Instance.m_Canvas.scaleFactor;
        Vector3 viewPortPoint = Instance.m_Camera.WorldToViewportPoint(m_CrossPromoView.position);
        CrossPromoView._instance.Show(viewPortPoint.x, viewPortPoint.y, width, height, -m_CrossPromoView.localEulerAngles.z);
    }
}
