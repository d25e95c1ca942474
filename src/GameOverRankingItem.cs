/*
 * Fills one ranking row from a zero-based rank and a PlayerData: the level icon, name and score,
 * the experience and coin reward looked up by rank, and a styled rank label. The Master player's
 * row uses the self background and white text, and other rows take the player's skin color.
 */
using TORVILOR;
using UnityEngine;
using UnityEngine.UI;

public class GameOverRankingItem : MonoBehaviour
{

    public Image BG_Other;
    public Image BG_Self;
    public RectTransform m_Rect;
    public Image Im_BG;
    public Image Im_Icon_Lv;
    public Image Im_Crown;
    public Image Icon_Dead;
    public Text Label_Name;
    public Text Label_Score;
    public Text Label_Exp;
    public Text Label_Rank;
    public Text Label_Coin;

    public int m_AddExp { get; private set; }
    public int m_AddCoin { get; private set; }
    public PlayerData m_Data;

    /// <summary>
    /// ranking is zero-based, and data.playerLv must be a valid index into ExpConfig.LvDatas.
    /// </summary>
    public void Init(int ranking, PlayerData data)
    {
        m_Data = data;

        Im_Icon_Lv.sprite = ExpConfig.Instance.LvDatas[data.playerLv].Icon;
        Im_Crown.gameObject.SetActive(ranking == 0);
        Label_Name.text = data.name;
        Label_Score.text = data.ScoreTotal + LocalizationSetting.Instance.GetString("2010");

        // Ranks past the end of ExpConfig.Ranking earn nothing: with three entries, ranking 3 gets
        // 0 exp and 0 coin.
        m_AddExp = ranking < ExpConfig.Instance.Ranking.Length ? ExpConfig.Instance.Ranking[ranking].Exp : 0;
        m_AddCoin = ranking < ExpConfig.Instance.Ranking.Length ? ExpConfig.Instance.Ranking[ranking].Coin : 0;
        Label_Exp.text = "+" + m_AddExp + " " + LocalizationSetting.Instance.GetString("2011");
        Label_Coin.text = "+" + m_AddCoin;

        BG_Other.gameObject.SetActive(data.type != PlayerType.Master);
        BG_Self.gameObject.SetActive(data.type == PlayerType.Master);
        Label_Rank.text = string.Empty + (ranking + 1);
        SystemLanguage language = SettingReader.ScriptableObject.Language;
        // Ordinal suffixes are skipped only for the two Chinese language settings.
        bool needStr = language != SystemLanguage.Chinese && language != SystemLanguage.ChineseSimplified;
        // In English, ranking 1 shows "2nd", and ranking 5 falls to default and shows "6 th".
        switch (ranking)
        {
            case 0:
                if (needStr)
                    Label_Rank.text += "st";
                Label_Rank.color = new Color(255 / 255f, 137 / 255f, 125 / 255f);
                break;
            case 1:
                if (needStr)
                    Label_Rank.text += "nd";
				Label_Rank.color = new Color(223 / 255f, 241 / 255f, 1);
                break;
            case 2:
                if (needStr)
                    Label_Rank.text += "rd";
				Label_Rank.color = new Color(255 / 255f, 158 / 255f, 102 / 255f);
                break;
            default:
                if (needStr)
                    Label_Rank.text += " th";
				Label_Rank.color = new Color(255 / 255f, 102 / 255f, 88 / 255f);
                break;
        }

        // A player with a positive deadTime shows the dead icon in place of the rank number.
        Icon_Dead.gameObject.SetActive(m_Data.deadTime > 0);
        Label_Rank.gameObject.SetActive(m_Data.deadTime <= 0);

        // This runs after the switch, so white replaces the rank color on the Master row; other
        // rows keep the rank color while their other labels take the skin color.
        if (m_Data.type == PlayerType.Master)
        {
            Label_Name.color = Color.white;
            Label_Score.color = Color.white;
            Label_Coin.color = Color.white;
            Label_Exp.color = Color.white;
            Label_Rank.color = Color.white;
            BG_Self.color = m_Data.skin.SkinColor;
        }
        else
        {
            Color c = m_Data.skin.SkinColor;
            Label_Name.color = c;
            Label_Score.color = c;
            Label_Coin.color = c;
            Label_Exp.color = c;
        }
    }
}
