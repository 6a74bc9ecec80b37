using Assets.Source.Masters;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI; 

/// <summary>
/// Shows a sequence of tutorial messages in a text field, one at a time.
/// </summary>
public class Tutorial : MonoBehaviour
{
    public Text textField;
    public string[] tutText;
    public GameMaster.GameState nextState;
    public int currentMessage = 0;

    public void UpdateTutorText(string[] tutorial)
    {
        this.tutText = tutorial;
        // An empty array throws here.
        textField.text = tutText[0];
        currentMessage = 0;
    }

    public void NextMessage()
    {
        // Stays on the last message instead of wrapping around.
        if (currentMessage + 1 < tutText.Length)
        {
            currentMessage++;
            textField.text = tutText[currentMessage];
        }
    }
}
