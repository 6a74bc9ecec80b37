// The start: does the Unity player's part. It builds the scene, runs its frames, and plays as a player would, by
// calling what the buttons call and sending the triggers that the physics engine would send.
using System;
using System.IO;
using System.Linq;
using Assets.Source.DataControl.GameData;
using UnityEngine;

string saveFolder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "TimberTruck");
Console.WriteLine("Save folder: " + saveFolder);
var scene = new GameScene(saveFolder);
Frames();
Report("Started");

scene.levelButtons[0].LoadLevel();
Frames();
Report("Clicked level 1");
if (scene.ui.chooseSteeringScreen.activeSelf)
{
    scene.ui.SetControlType((int)DataContainer.ControlTypes.WHEEL);
    Frames();
    Report("Chose the steering wheel");
}

Transform finish = scene.game.target;
scene.car.transform.position = finish.position;
finish.gameObject.SendMessage("OnTriggerEnter", scene.car.GetComponent<Collider>());
Frames();
Report("Drove to the finish");

scene.ui.ShowLevels();
Frames();
Report("Showed the level list");

Application.Quit();
Report("Quit, progress saved");

static void Frames()
{
    for (int i = 0; i < 30; i++)
        Application.RunFrame(1 / 30f);
}

void Report(string step)
{
    AudioSource music = scene.audio.BGSource;
    Console.WriteLine($"== {step}: state {scene.game.gameState}, cash {scene.data.userCash}, levels {string.Join(" ", scene.data.levelSettings.Select(l => l.state))}, "
        + $"tutorial \"{scene.ui.tutorCanvas.textField.text}\", music {(music.isPlaying ? music.clip.name : "none")}");
}
