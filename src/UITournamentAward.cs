/*
 * Shows the reward at the current AwardIndex. On collect, it claims that reward and, a second
 * later, closes itself and refreshes the crowns of an open tournament window.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITournamentAward : UIWindowBase
{
    public RectTransform Rect_Coin;
    public Image Im_Crown;
    public Text Label_Coin;

    private void Start()
    {
        Label_Coin.text = "+" + AwardSetting.Instance.Tournament[TournamentManager.Instance.AwardIndex].Value;
        Im_Crown.sprite = AwardSetting.Instance.Tournament[TournamentManager.Instance.AwardIndex].Icon;
        Im_Crown.SetNativeSize();
    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    public void ButtonEvent_Collect()
    {
        TournamentManager.Instance.GetAward(Rect_Coin.position);
        // Invoke finds CheckAward by name, so renaming that method breaks the delayed close.
        Invoke("CheckAward", 1f);
    }
    void CheckAward()
    {
        Close();
        UITournament win = UIManager.Instance.GetOpenWindow<UITournament>(EUIName.Tournament);
        if (win != null)
            win.CheckAward();
    }
}
