// The scene as the Unity player loads it: the DataContainer asset as the level designer filled it, and the scene's
// objects with the game's components, the inspector's references and tags. Objects are built inactive, under one
// root, and come to life (Awake, OnEnable) in this order when the root is activated. The tests build theirs with it.
using System.IO;
using Assets.Source.Audio;
using Assets.Source.DataControl.Base;
using Assets.Source.DataControl.GameData;
using Assets.Source.DataControl.Master;
using Assets.Source.Masters;
using Assets.Source.Misc;
using UnityEngine;
using UnityEngine.UI;
using LevelState = Assets.Source.DataControl.GameData.DataContainer.LevelSettings.LevelState;

/// <summary>
/// Each array here holds three entries, one per level, built in the loops below, so index i belongs
/// to level i + 1 in levelSettings.
/// </summary>
public class GameScene
{
    public readonly DataContainer data = ScriptableObject.CreateInstance<DataContainer>();
    public readonly GameObject car, trailer;
    public readonly AudioMaster audio;
    public readonly GameMaster game;
    public readonly RescueMaster rescue;
    public readonly UIMaster ui;
    public readonly GMHZ_Show ads;
    public readonly LogsLoadTrigger cargoSpawnPoint;
    public readonly FinishContainer[] finishes = new FinishContainer[3];
    public readonly LevelButton[] levelButtons = new LevelButton[3];
    public readonly GameObject[] logs = new GameObject[3];
    public readonly MoneyCounter money;
    public readonly TargetArrow arrow;

    /// <summary>
    /// Make puts every object without its own parent under root, so all of them share root's
    /// inactive state until the end of the constructor.
    /// </summary>
    readonly GameObject root;

    public GameScene(string saveFolder)
    {
        Application.Quit(); // a new player: whatever ran before is gone
        Directory.CreateDirectory(saveFolder);
        Application.persistentDataPath = saveFolder;
        root = new GameObject("Scene");
        // With root inactive, no component's Awake runs while its fields are still unset.
        // GameMaster.Awake, for one, would publish its instance before playerCarGO and the points
        // were assigned.
        root.SetActive(false);

        data.firstRun = true;
        data.upgradesData = new DataContainer.UpgradesData();
        data.gameTutorialMessages = new[] { "Welcome to the forest", "Drive the truck with the pedals" };
        data.freerideTutorialMessages = new[] { "Free ride: drive anywhere", "Each log you bring to the finish sells for 100" };
        // Only the first level starts Open. Clearing it runs GameMaster.CompleteLevel, which marks
        // index 0 Clear, opens index 1 because it is Close, and adds 500 to userCash.
        data.levelSettings = new[]
        {
            Level(LevelState.Open, 500, 0, 0, "Drive to the sawmill"),
            Level(LevelState.Close, 700, 1, 1, "Take the mountain road"),
            Level(LevelState.Close, 1000, 0, 2, "Load three logs onto the truck"),
        };
        // Only the third level carries logs. StartLevel turns loadLogs on only in CAREER mode, and
        // AddLog wins once three logs are counted, matching the three logs made at the end.
        data.levelSettings[2].loadLogs = true;
        data.levelSettings[2].logsCount = 3;
        // DataMaster gets this asset as its only container.
        Add<DataMaster>("DataMaster").dataContainers = new BaseDataContainer[] { data };

        GameObject mainCamera = Make("Main Camera");
        // Camera.main finds a camera only by this tag.
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        // GameMaster plays these clips through AudioMaster.instance: menu music in the menu
        // states, level music in StartLevel, the complete clip on a win. Report prints the playing
        // clip's name.
        audio = mainCamera.AddComponent<AudioMaster>();
        audio.menuBGClip = Clip("menu music");
        audio.levelBGClip = Clip("level music");
        audio.levelCompleteClip = Clip("level complete");
        audio.levelFailedClip = Clip("level failed");
        audio.buttonClickClip = Clip("button click");
        audio.gearShiftClip = Clip("gear shift");

        car = Make("Truck");
        car.tag = "Player";
        // StartLevel takes this Rigidbody and the trailer's with GetComponent and turns off
        // isKinematic, so both must exist.
        car.AddComponent<Rigidbody>();
        car.AddComponent<RCCCarControllerV2>();
        // Program passes car.GetComponent<Collider>() to the finish's OnTriggerEnter, so this box
        // collider is what that call receives.
        car.AddComponent<BoxCollider>();
        // As the car's child, the trailer moves with it, 5 units behind along the car's local -Z.
        trailer = Make("Trailer", car.transform);
        trailer.transform.localPosition = new Vector3(0, 0, -5);
        trailer.AddComponent<Rigidbody>();
        trailer.AddComponent<LogTrigger>();
        // The spawn point rides on the truck. GameMaster gets its GameObject, not the component.
        cargoSpawnPoint = Add<LogsLoadTrigger>("Cargo Spawn Point", car.transform);
        cargoSpawnPoint.transform.localPosition = new Vector3(-1.872f, 1.918f, 0);
        cargoSpawnPoint.gameObject.AddComponent<BoxCollider>().size = new Vector3(6, 2, 2.5f);
        cargoSpawnPoint.fallSound = Clip("log falls");
        arrow = Add<TargetArrow>("Target Arrow", car.transform);
        arrow.transform.localPosition = new Vector3(0, 4, 0);
        Add<MeshRenderer>("Arrow Mesh", arrow.transform);

        game = Add<GameMaster>("GameMaster");
        game.playerCarGO = car;
        game.trailer = trailer;
        game.cargoSpawnPoint = cargoSpawnPoint.gameObject;
        // Levels refer to these by startPointNum, so the indices used in levelSettings (0 and 1)
        // must stay below the array's length.
        game.startPoints = new[] { Point("Start 1", new Vector3(0, 0, 0), 0), Point("Start 2", new Vector3(100, 0, 50), 90) };
        game.finishPoints = new Transform[3];
        // finishPointNum picks from these, so level 2 (finishPointNum 1) targets the finish at
        // (150, 0, 300).
        Vector3[] finishPositions = { new Vector3(0, 0, 200), new Vector3(150, 0, 300), new Vector3(20, 0, 10) };
        for (int i = 0; i < 3; i++)
        {
            finishes[i] = Add<FinishContainer>("Finish " + (i + 1));
            finishes[i].transform.position = finishPositions[i];
            finishes[i].gameObject.AddComponent<BoxCollider>();
            // Each finish gets a child named ArrowGO, 3 units above it.
            Make("ArrowGO", finishes[i].transform).transform.localPosition = new Vector3(0, 3, 0);
            game.finishPoints[i] = finishes[i].transform;
        }

        rescue = Add<RescueMaster>("RescueMaster");
        rescue.rescuePopup = Make("Rescue Popup", rescue.transform);
        // The popup starts hidden, and its button and price text sit under it.
        rescue.rescuePopup.SetActive(false);
        rescue.callButton = Add<Button>("Call Button", rescue.rescuePopup.transform);
        rescue.rescuePriceText = Add<Text>("Price Text", rescue.rescuePopup.transform);

        ui = Add<UIMaster>("UIMaster");
        ui.tutorCanvas = Add<Tutorial>("Tutor Canvas", ui.transform);
        ui.tutorCanvas.textField = ui.tutorCanvas.gameObject.AddComponent<Text>();
        ui.chooseSteeringScreen = Make("Choose Steering Screen", ui.transform);
        // The steering screen starts hidden. Program tests activeSelf after a level click to see
        // whether it was shown, and SetControlType hides it again.
        ui.chooseSteeringScreen.SetActive(false);
        ui.gearBoxScrollbar = Add<Scrollbar>("Gearbox", ui.transform);

        // The Ads object is the one GMHZ_Show.Instance.ShowNow is reached through when GameMaster
        // enters ShowAdStart.
        GameObject adsObject = Make("Ads");
        adsObject.AddComponent<GMHZ_Init>();
        ads = adsObject.AddComponent<GMHZ_Show>();
        ads.show_on_first_run = true;
        ads.show_on_timer = true;

        for (int i = 0; i < 3; i++)
        {
            levelButtons[i] = Add<LevelButton>("Level Button " + (i + 1), ui.transform);
            // levelNum counts from 1 while levelSettings and these arrays count from 0.
            levelButtons[i].levelNum = i + 1;
            levelButtons[i].gameObject.AddComponent<Button>();
            levelButtons[i].gameObject.AddComponent<ButtonMovement>();
            levelButtons[i].lockGO = Make("Lock", levelButtons[i].transform);
            levelButtons[i].lvlText = Add<Text>("Number", levelButtons[i].transform);
        }
        money = Add<MoneyCounter>("Money", ui.transform);
        money.moneyText = money.gameObject.AddComponent<Text>();

        for (int i = 0; i < 3; i++)
        {
            logs[i] = Make("Log " + (i + 1));
            logs[i].tag = "Cargo";
            // The logs lie in a row 2 units apart: (10, 0, 20), (10, 0, 22), (10, 0, 24).
            logs[i].transform.position = new Vector3(10, 0, 20 + 2 * i);
            logs[i].AddComponent<Log>();
            logs[i].AddComponent<Rigidbody>();
            logs[i].AddComponent<BoxCollider>();
        }

        // Activating root last wakes every object built above at once, with all references already
        // in place.
        root.SetActive(true);
    }

    public GameObject Make(string name, Transform parent = null)
    {
        var gameObject = new GameObject(name);
        // A null parent means root, so objects built with Make stay in the scene's single
        // hierarchy.
        gameObject.transform.SetParent(parent ?? root.transform);
        return gameObject;
    }

    /// <summary>
    /// The component sits on a new object carrying the given name, so callers reach that object
    /// through the component's gameObject.
    /// </summary>
    public T Add<T>(string name, Transform parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    /// <summary>
    /// The clip carries only a name, which is enough to tell in Report which music is playing.
    /// </summary>
    public static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// The yaw turns the point about Y. Start 2's 90 makes its forward (0, 0, 1) face +X, and
    /// StartLevel copies both position and rotation onto the car.
    /// </summary>
    Transform Point(string name, Vector3 position, float yaw)
    {
        Transform point = Make(name).transform;
        point.position = position;
        point.rotation = Quaternion.Euler(0, yaw, 0);
        return point;
    }

    /// <summary>
    /// loadLogs and logsCount keep their defaults here, and only the third level overrides them
    /// after the array is built.
    /// </summary>
    static DataContainer.LevelSettings Level(LevelState state, int bonus, int startPoint, int finishPoint, string tutorial) =>
        new DataContainer.LevelSettings { state = state, bonus = bonus, startPointNum = startPoint, finishPointNum = finishPoint, tutorial = tutorial, checkPoints = new int[0] };
}
