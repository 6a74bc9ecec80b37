/*
 * Holds the player's progress and the setup for each level, and saves and loads the progress as
 * one binary file, GameData.dat, in Application.persistentDataPath. Saving packs the fields into a
 * GameDataObject and writes it through DataSerializer. Loading reads one back, copies the progress
 * fields in, and merges the saved level list with the level setup on this component, so that only
 * each level's state comes from the file. Any exception while loading falls back to
 * createContainerData, which writes the current in-memory values as a new file.
 * initializeContainer sets the static instance, so it has to run before other code reads instance.
 */
using Assets.Source.DataControl.Base;
using UnityEngine;
using Assets.Source.Utilities;
using System;

namespace Assets.Source.DataControl.GameData
{

    public class DataContainer : BaseDataContainer
    {
        public static DataContainer instance;

        public bool firstRun;
        public int currentLevel;

        [HideInInspector]
        public bool showControlsSetup;
        [HideInInspector]
        public bool showMainTutorial;

        [SerializeField]
        [Header("Player Data")]
        public int userCash;
        [SerializeField]
        public GameModes gameMode;
        [SerializeField]
        public ControlTypes controlType;
        public UpgradesData upgradesData;

        [Header("Levels Settings")]
        public string[] gameTutorialMessages;
        public string[] freerideTutorialMessages;
        public LevelSettings[] levelSettings;

        public override void initializeContainer()
        {
            instance = this;
            Debug.Log("<b>Data Container initialized</b>");
        }

        public override void saveContainer()
        {
            GameDataObject _gameDataObj = new GameDataObject(firstRun, currentLevel, userCash, gameMode, controlType, upgradesData, gameTutorialMessages, freerideTutorialMessages, levelSettings);
            string _fileName = "GameData.dat";
            string _path = Application.persistentDataPath;
            // loadContainer and createContainerData build the same path, and all three must agree
            // for a save to be found again.
            string _fullPath = string.Format("{0}/{1}", _path, _fileName);

            DataSerializer.WriteToBinaryFile(_fullPath, _gameDataObj);

            Debug.Log("<color=green>[Save report] saved <b>levels</b> resources</color>" +
                "\npath: " + _fullPath);
        }

        public override void loadContainer()
        {
            // Any exception in this block ends in createContainerData, including one thrown
            // partway through the level copy; fields already assigned from the file by then stay
            // assigned and are written into the new file.
            try
            {
                GameDataObject _gameDataObj;

                string _fileName = "GameData.dat";
                string _path = Application.persistentDataPath;
                string _fullPath = string.Format("{0}/{1}", _path, _fileName);

                _gameDataObj = DataSerializer.ReadFromBinaryFile<GameDataObject>(_fullPath);

                this.firstRun = _gameDataObj.firstRun;
                this.currentLevel = _gameDataObj.currentLevel;
                this.userCash = _gameDataObj.userCash;
                this.upgradesData = _gameDataObj.upgradesData;
                this.controlType = _gameDataObj.controlType;

                // Overwrites each saved level's design fields with this component's values, so
                // state (Close, Open or Clear) is the only level field kept from the save. For
                // example, a saved level with timeLimit 90 whose component entry holds 120 ends
                // with 120 and keeps its saved state. The loop indexes levelSettings[i] by the
                // saved length, so a save holding more levels than the component throws here.
                for (int i = 0; i < _gameDataObj.levelSettings.Length; i++)
                {
                    _gameDataObj.levelSettings[i].night = levelSettings[i].night;
                    _gameDataObj.levelSettings[i].enableCrashes = levelSettings[i].enableCrashes;
                    _gameDataObj.levelSettings[i].crashCount = levelSettings[i].crashCount;
                    _gameDataObj.levelSettings[i].loadLogs = levelSettings[i].loadLogs;
                    _gameDataObj.levelSettings[i].logsCount = levelSettings[i].logsCount;
                    _gameDataObj.levelSettings[i].enableCargo = levelSettings[i].enableCargo;
                    _gameDataObj.levelSettings[i].cargoType = levelSettings[i].cargoType;
                    _gameDataObj.levelSettings[i].startPointNum = levelSettings[i].startPointNum;
                    _gameDataObj.levelSettings[i].finishPointNum = levelSettings[i].finishPointNum;
                    _gameDataObj.levelSettings[i].bonus = levelSettings[i].bonus;
                    _gameDataObj.levelSettings[i].timeLimit = levelSettings[i].timeLimit;
                    // The checkPoints array is shared by reference, not copied.
                    _gameDataObj.levelSettings[i].checkPoints = levelSettings[i].checkPoints;
                    _gameDataObj.levelSettings[i].tutorial = levelSettings[i].tutorial;
                }

                // Equal lengths take the saved array whole. Otherwise the save is shorter, given
                // the loop above, and only its entries replace the matching ones: 5 saved entries
                // into 8 leave entries 5 to 7 with their component values.
                if (levelSettings.Length == _gameDataObj.levelSettings.Length)
                    levelSettings = _gameDataObj.levelSettings;
                else
                {
                    for (int i = 0; i < _gameDataObj.levelSettings.Length; i++)
                        levelSettings[i] = _gameDataObj.levelSettings[i];
                }

                Debug.Log("<color=orange>[Load report] loaded <b>levels</b> resources</color>" +
                    "\npath: " + _fullPath);
            }
            catch (Exception)
            {
                createContainerData();
            }

        }

        /// <summary>
        /// Writes the same file saveContainer writes and differs only in its log line;
        /// loadContainer calls it when reading fails.
        /// </summary>
        public override void createContainerData()
        {
            GameDataObject _gameDataObj = new GameDataObject(firstRun, currentLevel, userCash, gameMode, controlType, upgradesData, gameTutorialMessages, freerideTutorialMessages, levelSettings);
            string _fileName = "GameData.dat";
            string _path = Application.persistentDataPath;
            string _fullPath = string.Format("{0}/{1}", _path, _fileName);

            DataSerializer.WriteToBinaryFile(_fullPath, _gameDataObj);

            Debug.Log("<color=red>[Create report] created <b>levels</b> resources</color>" +
                "\npath: " + _fullPath);

        }

        /// <summary>
        /// Restores a fresh-start state in memory only, and nothing reaches the file until
        /// saveContainer runs. Every level is closed and then level 0 is opened, so an empty
        /// levelSettings makes the index-0 write throw.
        /// </summary>
        public void resetAllToInitialValues()
        {
            firstRun = true;
            currentLevel = 0;
            for (int i = 0; i < levelSettings.Length; i++)
            {
                levelSettings[i].state = LevelSettings.LevelState.Close;
            }
            levelSettings[0].state = LevelSettings.LevelState.Open;
            userCash = 0;
            upgradesData.engine = 0;
            upgradesData.brakes = 0;
            upgradesData.tires = 0;
        }

        [Serializable]
        public class UpgradesData
        {
            [SerializeField]
            public int engine;
            [SerializeField]
            public int brakes;
            [SerializeField]
            public int tires;
        }

        [Serializable]
        public class LevelSettings
        {
            [SerializeField]
            public LevelState state;
            [SerializeField]
            public bool night;
            [SerializeField]
            public bool enableCrashes;
            [SerializeField]
            public int crashCount;
            [SerializeField]
            public bool loadLogs;
            [SerializeField]
            public int logsCount;
            [SerializeField]
            public bool enableCargo;
            [SerializeField]
            public CargoType cargoType;        
            [SerializeField]
            public int startPointNum;
            [SerializeField]
            public int finishPointNum;
            [SerializeField]
            public int bonus;
            [SerializeField]
            public int timeLimit;
            [SerializeField]
            public int[] checkPoints;
            [SerializeField]
            public string tutorial;


            [SerializeField]
            public enum LevelState
            {
                Close,
                Open,
                Clear
            }

            [SerializeField]
            public enum CargoType
            {
                LOGS,
                BARRELS,
                LOGSNOFULL
            }
        }

        [Serializable]
        public class GameDataObject
        {
            public bool firstRun;
            public int currentLevel;
            public int userCash;
            public ControlTypes controlType;
            public UpgradesData upgradesData;

            public LevelSettings[] levelSettings;

            public GameDataObject(bool firstRun, int currentLevel, int userCash, GameModes gameMode, ControlTypes controlType, UpgradesData upgData, string[] gameTutorialMessages, string[] freerideTutorialMessages, LevelSettings[] levelSettings)
            {
                this.firstRun = firstRun;
                this.currentLevel = currentLevel;
                this.userCash = userCash;
                // Stores the caller's array and upgrades object themselves rather than copies, so
                // the save is taken straight from the component's live data.
                this.levelSettings = levelSettings;
                this.controlType = controlType;
                upgradesData = upgData;
            }
        }

        [SerializeField]
        public enum ControlTypes
        {
            WHEEL,
            ARROW,
            GYRO
        }

        [SerializeField]
        public enum GameModes
        {
            CAREER,
            FREERIDE
        }
    }
}
