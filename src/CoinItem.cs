/*
 * Holds the icon image and the coin and price text labels of one entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinItem : MonoBehaviour 
{
    public Image Im_Icon;
    public Text Label_Coin;
    public Text Label_Price;
}
