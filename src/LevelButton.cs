/*
 * Drives one level-select button. Each time the button is enabled, it reads its level's state and
 * shows either a lock or the level number, and the level can then be started from here. This
 * object needs Button and ButtonMovement components alongside it.
 */
using Assets.Source.Audio;
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    [Header("Spites & Text")]
    public GameObject lockGO;
    public Text lvlText;

    /// <summary>
    /// One-based; it indexes levelSettings at levelNum - 1, so 1 selects element 0.
    /// </summary>
    public int levelNum = 1;

    DataContainer.LevelSettings ls;

    /// <summary>
    /// Runs on each enable, so reopening the menu shows levels unlocked since it was last shown.
    /// </summary>
    void OnEnable()
    {
        ls = DataContainer.instance.levelSettings[levelNum - 1];
        if (ls.state == DataContainer.LevelSettings.LevelState.Close)
        {
            lockGO.SetActive(true);
            lvlText.text = string.Empty;
            GetComponent<Button>().interactable = false;
            // A zero offset keeps a locked button from visibly sinking when pressed.
            GetComponent<ButtonMovement>().pressedOffset = new Vector3(0, 0, 0);
        }
        else
        {
            lockGO.SetActive(false);
            lvlText.text = levelNum.ToString();
            GetComponent<Button>().interactable = true;
            GetComponent<ButtonMovement>().pressedOffset = new Vector3(0, -3f, 0);
        }
    }

    public void LoadLevel()
    {
        DataContainer.instance.gameMode = DataContainer.GameModes.CAREER;
        DataContainer.instance.currentLevel = levelNum - 1;
        // Loads the tutorial text before either branch, so it is ready whichever screen follows.
        UIMaster.instance.tutorCanvas.UpdateTutorText(new string[] { DataContainer.instance.levelSettings[DataContainer.instance.currentLevel].tutorial });
        // The steering choice appears only once: clearing the flag sends later loads straight to
        // the ad-start state.
        if (DataContainer.instance.showControlsSetup)
        {
            UIMaster.instance.chooseSteeringScreen.SetActive(true);
            DataContainer.instance.showControlsSetup = false;
        }
        else
        {
            GameMaster.instance.ChangeGameState(GameMaster.GameState.ShowAdStart);
        }
        AudioMaster.instance.ButtonClick();
    }
}
