/*
 * Shows the player's cash in a Text and rewrites it only when the value changes.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Source.DataControl.GameData;

public class MoneyCounter : MonoBehaviour
{

    public Text moneyText;

    /// <summary>
    /// Starts at -10 so that the first Update writes the text, unless the cash is exactly -10.
    /// </summary>
    private int userCash = -10;

    // Update is called once per frame
    void Update()
    {
        if (DataContainer.instance.userCash != userCash)
        {
            userCash = DataContainer.instance.userCash;
            moneyText.text = userCash.ToString();
        }
    }
}
