// The start: does the Unity engine's host part. It builds PCScene, then reads a line at a time: a number of frames,
// the buttons held during them and axes as Name=value (MouseX, MouseY for "Mouse X", "Mouse Y"); click:Restart and
// click:Quit click the end screen's buttons. After the frames it prints what the player sees and the inspector shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

PCScene.Load();
int frame = 0;
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0 || !int.TryParse(words[0], out int frames))
    {
        Console.WriteLine("A line is a number of frames, then buttons (Fire1 Fire3 Jump Use Cancel or any key), Name=value axes and click:Restart or click:Quit");
        continue;
    }
    Input.buttons.Clear();
    Input.axes.Clear();
    foreach (string word in words.Skip(1))
    {
        string[] axis = word.Split('=');
        if (axis.Length == 2)
            Input.axes[axis[0].Replace("Mouse", "Mouse ")] = float.Parse(axis[1], CultureInfo.InvariantCulture);
        else if (word == "click:Restart" || word == "click:Quit")
        {
            Controls player = GameObject.FindGameObjectWithTag("Player").GetComponent<Controls>();
            (word == "click:Restart" ? player.restartBtn : player.quitBtn).onClick.Invoke();
        }
        else
            Input.buttons.Add(word);
    }
    for (int i = 0; i < frames && !Application.quitRequested; i++, frame++)
        Engine.Step();
    Console.WriteLine(Status());
}
Console.WriteLine(Application.quitRequested ? "The game quit." : "End of input.");

string Status()
{
    Controls controls = GameObject.FindGameObjectWithTag("Player").GetComponent<Controls>();
    Transform player = controls.transform;
    string canvas = controls.startCanvas.enabled ? "start" : controls.endCanvas.enabled ? "end" : "hud";
    int Count(Func<GameObject, bool> which) => Engine.objects.Count(which);
    Light light = Engine.objects.First(o => o.GetComponent<EthernetFlicker>() != null).transform.GetChild(0).GetComponent<Light>();
    return $"frame {frame} | {canvas} | health {controls.healthUI.text} score {controls.scoreUI.text} dash {controls.dashSlider.value:0.00}"
        + $" | energy {controls.energy} | position {player.position} facing {player.forward} | camera z {player.GetChild(0).GetChild(0).localPosition.z:0.0}"
        + $" | huggers {Count(o => o.tag == "Hugger")} bullets {Count(o => o.tag.EndsWith("Bullet"))} explosions {Count(o => o.GetComponent<DestroyByTime>() != null)}"
        + $" | light {light.intensity}" + (canvas == "end" ? $" | {controls.endScore.text}" : "");
}
