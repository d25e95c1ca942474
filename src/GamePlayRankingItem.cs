/*
 * Fills one live ranking row. Rankings 0 to 2 show a crown and lower rows show a number, such as
 * "4 - " for ranking 3; only the Master row shows its skin color bar, with white text.
 */
using UnityEngine;
using UnityEngine.UI;


public class GamePlayRankingItem : MonoBehaviour
{

    public Image Im_Color;
    public Image Im_Crown;
    public Text Label_Ranking;
    public Text Label_Name;
    public Text Label_Score;

    private static Color MasterRankingColor = new Color(244 / 255f, 92 / 255f, 66 / 255f);


    public void Init(int ranking, PlayerData data)
    {
        Im_Color.color = data.skin.SkinColor;
        Im_Color.gameObject.SetActive(data.type == PlayerType.Master);
        Im_Crown.gameObject.SetActive(ranking < 3);
        Label_Ranking.text = (ranking + 1) + " - ";
        Label_Ranking.gameObject.SetActive(ranking >= 3);
        Label_Name.text = data.name;
        // Non-Master rows color the name and number with the player's skin color.
        Label_Ranking.color = Label_Name.color = data.type == PlayerType.Master ? Color.white : data.skin.SkinColor;
        Label_Score.text = data.ScoreTotal + LocalizationSetting.Instance.GetString("2010");
        // Activates the row at the end, so a hidden row appears only once it is filled.
        gameObject.SetActive(true);
    }


}
