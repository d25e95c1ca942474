/*
 * Shows the level-up window with the icon for the player's current level and plays the level-up
 * sound.
 */
using UnityEngine.UI;

public class UILevelUp : UIWindowBase
{
    public Image Im_Lv;

    private void Start()
    {
        Im_Lv.sprite = ExpConfig.Instance.LvDatas[GameData.GetPlayerLv()].Icon;
        Common.PlaySoundEffect("Common:levelup");
    }

    public override void Close()
    {
        base.Close();
    }
}
