using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;
using Assets.Source.Utilities;
using Heyzap;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using LevelState = Assets.Source.DataControl.GameData.DataContainer.LevelSettings.LevelState;

public class GameTests : SceneTest
{
    DataContainer Data => scene.data;

    [Fact]
    public void ProgressSurvivesARestart()
    {
        Data.userCash = 1234;
        Data.currentLevel = 1;
        Data.levelSettings[1].state = LevelState.Open;
        Data.controlType = DataContainer.ControlTypes.GYRO;
        Data.upgradesData.engine = 2;
        Data.levelSettings[0].bonus = 1;
        Application.Quit();

        Load();

        Assert.False(Data.firstRun);
        Assert.Equal(1234, Data.userCash);
        Assert.Equal(1, Data.currentLevel);
        Assert.Equal(new[] { LevelState.Open, LevelState.Open, LevelState.Close }, Data.levelSettings.Select(l => l.state));
        Assert.Equal(DataContainer.ControlTypes.GYRO, Data.controlType);
        Assert.Equal(2, Data.upgradesData.engine);
        Assert.Equal(500, Data.levelSettings[0].bonus);
        Assert.Equal("Load three logs onto the truck", Data.levelSettings[2].tutorial);
    }

    [Fact]
    public void ASaveThatDoesNotFitIsMadeAnew()
    {
        Application.Quit();
        File.WriteAllText(SavePath, "not a save");
        Load();
        Assert.True(Data.showControlsSetup);
        Assert.Equal(3, DataSerializer.ReadFromBinaryFile<DataContainer.GameDataObject>(SavePath).levelSettings.Length);

        // A save with more levels than the asset: the levels come from the asset, and so does the new save.
        Data.levelSettings[0].state = LevelState.Clear;
        Data.levelSettings = Data.levelSettings.Append(new DataContainer.LevelSettings()).ToArray();
        Application.Quit();
        Load();
        Assert.Equal(new[] { LevelState.Open, LevelState.Close, LevelState.Close }, Data.levelSettings.Select(l => l.state));
        Assert.Equal(3, DataSerializer.ReadFromBinaryFile<DataContainer.GameDataObject>(SavePath).levelSettings.Length);
    }

    [Fact]
    public void ASaveWithFewerLevelsKeepsTheAssetsOthers()
    {
        Data.levelSettings = Data.levelSettings.Take(2).ToArray();
        Data.levelSettings[1].state = LevelState.Clear;
        Application.Quit();
        Load();
        Assert.Equal(new[] { LevelState.Open, LevelState.Clear, LevelState.Close }, Data.levelSettings.Select(l => l.state));
        Assert.Equal(700, Data.levelSettings[1].bonus);
    }

    [Fact]
    public void LevelButtonsShowLockedAndOpenLevels()
    {
        LevelButton open = scene.levelButtons[0], locked = scene.levelButtons[1];
        Assert.False(open.lockGO.activeSelf);
        Assert.Equal("1", open.lvlText.text);
        Assert.True(open.GetComponent<Button>().interactable);
        Assert.True(locked.lockGO.activeSelf);
        Assert.Equal("", locked.lvlText.text);
        Assert.False(locked.GetComponent<Button>().interactable);
        Near(Vector3.zero, locked.GetComponent<ButtonMovement>().pressedOffset);

        Vector3 up = open.transform.localPosition;
        open.GetComponent<ButtonMovement>().OnPointerDown(new PointerEventData());
        Near(up + new Vector3(0, -3, 0), open.transform.localPosition);
        open.GetComponent<ButtonMovement>().OnPointerUp(new PointerEventData());
        Near(up, open.transform.localPosition);
    }

    [Fact]
    public void ClickingALevelStartsIt()
    {
        Data.levelSettings[1].state = LevelState.Open;
        scene.levelButtons[1].LoadLevel();
        Assert.Equal(DataContainer.GameModes.CAREER, Data.gameMode);
        Assert.Equal(1, Data.currentLevel);
        Assert.Equal("Take the mountain road", scene.ui.tutorCanvas.textField.text);
        Assert.True(scene.ui.chooseSteeringScreen.activeSelf);

        string output = Output(() => scene.ui.SetControlType(1));
        Assert.Contains("ad shown", output);
        Assert.Equal(DataContainer.ControlTypes.ARROW, Data.controlType);
        Assert.False(scene.ui.chooseSteeringScreen.activeSelf);
        Assert.Equal(GameMaster.GameState.Play, scene.game.gameState);
        Assert.True(scene.car.activeSelf);
        Near(new Vector3(100, 0, 50), scene.car.transform.position);
        Assert.Equal(90, scene.car.transform.eulerAngles.y, 0.01);
        Assert.Same(scene.finishes[1].transform, scene.game.target);
        Assert.Equal("level music", scene.audio.BGSource.clip.name);

        // The steering screen opens on the first run only.
        scene.ui.ShowLevels();
        scene.levelButtons[0].LoadLevel();
        Assert.Equal(GameMaster.GameState.Play, scene.game.gameState);
        Assert.False(scene.ui.chooseSteeringScreen.activeSelf);
    }

    [Fact]
    public void ReachingTheFinishWinsTheLevel()
    {
        Play(1);
        Enter(scene.finishes[0], scene.car);
        Assert.False(scene.finishes[0].arrow.activeSelf);
        Assert.Equal(GameMaster.GameState.Win, scene.game.gameState);
        Assert.Equal(new[] { LevelState.Clear, LevelState.Open, LevelState.Close }, Data.levelSettings.Select(l => l.state));
        Assert.Equal(500, Data.userCash);
        Assert.Equal("level complete", scene.audio.levelResultSource.clip.name);
        Assert.True(scene.audio.levelResultSource.isPlaying);

        Enter(scene.finishes[0], scene.car);
        Assert.Equal(500, Data.userCash);
    }

    [Fact]
    public void TheFinishArrowBobs()
    {
        Transform arrow = scene.finishes[0].arrow.transform;
        float rest = arrow.position.y, highest = rest, lowestAfter = float.MaxValue;
        for (int i = 0; i < 100; i++)
        {
            Frames();
            highest = Mathf.Max(highest, arrow.position.y);
            if (highest > rest + 0.25f)
                lowestAfter = System.Math.Min(lowestAfter, arrow.position.y);
        }
        Assert.True(highest > rest + 0.25f);
        Assert.True(lowestAfter < rest + 0.1f);
    }

    [Fact]
    public void LoadedLogsWinTheLogsLevel()
    {
        Data.levelSettings[2].state = LevelState.Open;
        Play(3);
        Assert.True(scene.game.loadLogs);
        Assert.False(scene.arrow.GetComponentInChildren<MeshRenderer>().enabled);

        Enter(scene.cargoSpawnPoint, scene.logs[0]);
        Assert.Equal("log falls", scene.cargoSpawnPoint.GetComponent<AudioSource>().clip.name);
        Enter(scene.cargoSpawnPoint, scene.logs[1]);
        Exit(scene.cargoSpawnPoint, scene.logs[1]);
        Enter(scene.cargoSpawnPoint, scene.logs[1]);
        Assert.Equal(GameMaster.GameState.Play, scene.game.gameState);
        Enter(scene.cargoSpawnPoint, scene.logs[2]);
        Assert.Equal(GameMaster.GameState.Win, scene.game.gameState);
        Assert.Equal(LevelState.Clear, Data.levelSettings[2].state);
    }

    [Fact]
    public void TheTrailerCarriesLogsUntilTheyFallOff()
    {
        Play(1);
        GameObject log = scene.logs[0];
        Enter(scene.trailer.GetComponent<LogTrigger>(), log);
        Assert.Same(scene.trailer.transform, log.transform.parent);
        scene.car.transform.position = new Vector3(0, 0, 30);
        Near(new Vector3(10, 0, 50), log.transform.position);
        Exit(scene.trailer.GetComponent<LogTrigger>(), log);
        Assert.Same(scene.car.transform.parent, log.transform.parent);
    }

    [Fact]
    public void FreeRideSellsLogsAtTheFinish()
    {
        scene.ui.LoadFreeride();
        Frames();
        Assert.Equal(DataContainer.GameModes.FREERIDE, Data.gameMode);
        Assert.Equal("Free ride: drive anywhere", scene.ui.tutorCanvas.textField.text);
        Assert.Equal(GameMaster.GameState.Play, scene.game.gameState);
        Assert.False(scene.arrow.GetComponentInChildren<MeshRenderer>().enabled);

        var finish = scene.game.target.GetComponent<Assets.Source.Misc.FinishContainer>();
        Enter(finish, scene.logs[0]);
        Enter(finish, scene.car);
        Assert.True(scene.logs[0] == null);
        Assert.Equal(100, Data.userCash);
        Assert.Equal(GameMaster.GameState.Play, scene.game.gameState);
    }

    [Fact]
    public void CallingTheRescuePutsTheTruckAndItsLogsBack()
    {
        Play(1);
        Data.userCash = 300;
        GameObject log = scene.logs[0];
        log.transform.position = new Vector3(-1.872f, 1.918f, 1);
        Enter(scene.Add<RescueCheckPoint>("Checkpoint"), scene.car);
        Assert.Equal(new[] { log }, scene.rescue.respInfo.logsInfo.Select(l => l.logGO));

        scene.car.transform.position = new Vector3(40, -3, 70);
        log.transform.position = new Vector3(45, -5, 70);
        scene.rescue.ShowPopup();
        Assert.True(scene.rescue.rescuePopup.activeSelf);
        Assert.True(scene.rescue.callButton.interactable);
        Assert.Equal(0, Time.timeScale);

        scene.rescue.CallBtnClick();
        Assert.False(scene.rescue.rescuePopup.activeSelf);
        Assert.Equal(100, Data.userCash);
        Near(Vector3.zero, scene.car.transform.position);
        Near(new Vector3(-1.872f, 1.918f, 1), log.transform.position);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheRescueIsOfferedOnlyWithCashAndACheckpoint()
    {
        Play(1);
        Data.userCash = 1000;
        scene.rescue.ShowPopup();
        Assert.False(scene.rescue.callButton.interactable);
        scene.rescue.CancelBtnClick();
        Assert.False(scene.rescue.rescuePopup.activeSelf);
        Assert.Equal(1, Time.timeScale);

        Data.userCash = 199;
        Enter(scene.Add<RescueCheckPoint>("Checkpoint"), scene.car);
        scene.rescue.ShowPopup();
        Assert.False(scene.rescue.callButton.interactable);
    }

    [Fact]
    public void MusicAndSoundsFollowTheGame()
    {
        Assert.Equal("menu music", scene.audio.BGSource.clip.name);
        Assert.True(scene.audio.BGSource.isPlaying);
        Play(1);
        scene.audio.RecreateSources();
        Assert.Equal(4, Camera.main.GetComponentsInChildren<AudioSource>().Length);
        Assert.Equal("level music", scene.audio.BGSource.clip.name);
        Assert.True(scene.audio.BGSource.isPlaying);

        scene.audio.ButtonClick();
        Assert.Equal("button click", scene.audio.buttonClickSource.clip.name);
        scene.audio.GearShift();
        Assert.Equal("gear shift", scene.audio.gearShiftSource.clip.name);
        scene.audio.PlayLevelFailed();
        Assert.Equal("level failed", scene.audio.levelResultSource.clip.name);
        scene.audio.StopPlaying();
        Assert.False(scene.audio.BGSource.isPlaying);
        Assert.False(scene.audio.levelResultSource.isPlaying);
        scene.ui.ShowLevels();
        Assert.Equal("menu music", scene.audio.BGSource.clip.name);
        Assert.True(scene.audio.BGSource.isPlaying);
    }

    [Fact]
    public void TheHudFollowsTheCarAndTheCash()
    {
        Assert.Equal("0", scene.money.moneyText.text);
        Data.userCash = 750;
        var minimap = scene.Add<MinimapMaster>("Minimap");
        minimap.carPoint = scene.Make("Car Point").transform;
        Data.levelSettings[1].state = LevelState.Open;
        Play(2);
        Assert.Equal("750", scene.money.moneyText.text);
        Near(new Vector3(100, 10, 50), minimap.carPoint.position);
        Assert.True(scene.arrow.GetComponentInChildren<MeshRenderer>().enabled);
        Assert.Equal(11.31, scene.arrow.transform.eulerAngles.y, 0.01);
    }

    [Fact]
    public void TheTutorialStepsThroughItsMessages()
    {
        Tutorial tutorial = scene.ui.tutorCanvas;
        tutorial.UpdateTutorText(Data.gameTutorialMessages);
        Assert.Equal("Welcome to the forest", tutorial.textField.text);
        tutorial.NextMessage();
        Assert.Equal("Drive the truck with the pedals", tutorial.textField.text);
        tutorial.NextMessage();
        Assert.Equal("Drive the truck with the pedals", tutorial.textField.text);
        Assert.Equal(1, tutorial.currentMessage);
    }

    [Fact]
    public void AdsShowOnTheFirstRunAndOnTheirTimer()
    {
        // A new run of the app shows the first-run ad once; a scene reload does not show it again.
        typeof(GMHZ_Show).GetField("first_time_shown", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Assert.Contains("ad shown", Output(Load));
        Assert.True(HZInterstitialAd.IsAvailable());
        Assert.DoesNotContain("ad shown", Output(Load));
        Assert.DoesNotContain("ad shown", Output(() => Frames(3, 60)));
        Assert.Contains("ad shown", Output(() => Frames(1, 60)));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, AudioListener.volume);

        // A game that was paused stays paused after the ad.
        Time.timeScale = 0;
        Assert.Contains("ad shown", Output(scene.ads.ShowNow));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, AudioListener.volume);
    }
}
