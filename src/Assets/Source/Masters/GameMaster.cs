/*
 * Drives the game as a state machine. ChangeGameState stores the new state, then acts on it: the
 * menu states clear the rescue info and play menu music, ShowAdStart shows an ad and passes on to
 * Play, Play puts the truck at the level's start point and picks its target finish, and Win clears
 * the level, opens the next and pays its bonus. Level data and cash live in
 * DataContainer.instance, shared with the other masters. Start already calls into
 * RescueMaster.instance and AudioMaster.instance, so those must be set by then.
 */
using UnityEngine;
using Assets.Source.Audio;
using Assets.Source.Utilities;
using Assets.Source.DataControl.GameData;

namespace Assets.Source.Masters
{
    public class GameMaster : MonoBehaviour, ISingleton
    {
        public static GameMaster instance;

        public enum GameState
        {
            MainMenu,
            LevelsMenu,
            GameTutorial,
            ShowAdStart,
            Play,
            Win
        }

        public GameState gameState;

        public GameObject playerCarGO;
        public GameObject trailer;
        public GameObject cargoSpawnPoint;
        public Transform[] startPoints;
        public Transform[] finishPoints;
        public Transform target;
        public bool loadLogs;
        public bool inSnow;

        /// <summary>
        /// Counts logs loaded during the current level. StartLevel resets it, and AddLog and
        /// RemoveLog move it by one.
        /// </summary>
        private int loadedLogs;

        private void Awake()
        {
            instance = this;
        }

        private void Start()
        {
            // On the first run this flags the controls setup to be shown and clears firstRun, so
            // the flag is raised only once.
            if (DataContainer.instance.firstRun)
            {
                DataContainer.instance.showControlsSetup = true;
                DataContainer.instance.firstRun = false;
            }
            ChangeGameState(GameState.MainMenu);
        }

        public void ChangeGameState(GameState state)
        {
            // The state is stored before the switch, so the nested call from ShowAdStart
            // overwrites it and the state ends as Play.
            gameState = state;
            switch (state)
            {
                case GameState.MainMenu:
                case GameState.LevelsMenu:
                case GameState.GameTutorial:
                    RescueMaster.instance.respInfo.ClearInfo();
                    AudioMaster.instance.PLayMenuBG();
                    break;
                case GameState.ShowAdStart:
                    GMHZ_Show.Instance.ShowNow();
                    ChangeGameState(GameState.Play);
                    break;
                case GameState.Play:
                    StartLevel();
                    break;
                case GameState.Win:
                    CompleteLevel();
                    break;
            }
        }

        private void StartLevel()
        {
            // currentLevel indexes levelSettings from 0, and the level's start and finish numbers
            // index startPoints and finishPoints.
            DataContainer.LevelSettings level = DataContainer.instance.levelSettings[DataContainer.instance.currentLevel];
            Transform startPoint = startPoints[level.startPointNum];
            playerCarGO.transform.position = startPoint.position;
            playerCarGO.transform.rotation = startPoint.rotation;
            playerCarGO.SetActive(true);
            playerCarGO.GetComponent<Rigidbody>().isKinematic = false;
            trailer.GetComponent<Rigidbody>().isKinematic = false;
            target = finishPoints[level.finishPointNum];
            // Logs count only in CAREER mode and only where the level asks for them.
            loadLogs = DataContainer.instance.gameMode == DataContainer.GameModes.CAREER && level.loadLogs;
            loadedLogs = 0;
            AudioMaster.instance.PLayLevelBG();
        }

        private void CompleteLevel()
        {
            DataContainer.LevelSettings[] levels = DataContainer.instance.levelSettings;
            int current = DataContainer.instance.currentLevel;
            levels[current].state = DataContainer.LevelSettings.LevelState.Clear;
            // The next level opens only if it exists and is still Close, so a Clear level is never
            // sent back to Open. On the last level only the current one changes.
            if (current + 1 < levels.Length && levels[current + 1].state == DataContainer.LevelSettings.LevelState.Close)
                levels[current + 1].state = DataContainer.LevelSettings.LevelState.Open;
            DataContainer.instance.userCash += levels[current].bonus;
            AudioMaster.instance.PlayLevelComplete();
        }

        public void AddLog()
        {
            loadedLogs++;
            // A win needs the Play state and enough logs. With logsCount 3, the third AddLog call
            // switches to Win.
            if (gameState == GameState.Play && loadedLogs >= DataContainer.instance.levelSettings[DataContainer.instance.currentLevel].logsCount)
                ChangeGameState(GameState.Win);
        }

        public void RemoveLog()
        {
            loadedLogs--;
        }

        /// <summary>
        /// Keeps the first instance and destroys the whole GameObject of any later one.
        /// </summary>
        public void singleton()
        {

            if (instance == null)
                instance = this;

            else
                DestroyImmediate(this.gameObject);

        }
    }
}
