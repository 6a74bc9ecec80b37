/*
 * Serves the menu buttons. Each handler writes the player's choice into DataContainer.instance,
 * moves GameMaster to the next state and plays the click sound. Choosing a control type or free
 * ride goes through ShowAdStart, which GameMaster turns into Play, while ShowLevels returns to the
 * level list.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Source.Audio;
using Assets.Source.Utilities;
using Assets.Source.DataControl.GameData;

namespace Assets.Source.Masters
{
    public class UIMaster : MonoBehaviour, ISingleton
    {
        public static UIMaster instance;

        public Scrollbar gearBoxScrollbar;
        public Tutorial tutorCanvas;
        public GameObject chooseSteeringScreen;
        public bool kostilActivate;

        private void Awake()
        {
            instance = this;
        }

        public void SetControlType(int controlType)
        {
            // The button passes the enum's number, as Program does with (int)WHEEL, and it is cast
            // back here.
            DataContainer.instance.controlType = (DataContainer.ControlTypes)controlType;
            chooseSteeringScreen.SetActive(false);
            GameMaster.instance.ChangeGameState(GameMaster.GameState.ShowAdStart);
            AudioMaster.instance.ButtonClick();
        }

        public void LoadFreeride()
        {
            DataContainer.instance.gameMode = DataContainer.GameModes.FREERIDE;
            // The free-ride messages go to the tutorial before the state change starts the level.
            tutorCanvas.UpdateTutorText(DataContainer.instance.freerideTutorialMessages);
            GameMaster.instance.ChangeGameState(GameMaster.GameState.ShowAdStart);
            AudioMaster.instance.ButtonClick();
        }

        public void ShowLevels()
        {
            GameMaster.instance.ChangeGameState(GameMaster.GameState.LevelsMenu);
            AudioMaster.instance.ButtonClick();
        }

        public void singleton()
        {

            if (instance == null)
                instance = this;

            else
                DestroyImmediate(this.gameObject);

        }
    }
}
