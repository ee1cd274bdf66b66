// Starts the game without the engine: builds the scenes' objects, then runs frames at 60 a second and feeds
// the input from commands on standard input, one a line, printing the game's state after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

// The invariant culture makes float.Parse read a dot as the decimal point and makes every printed
// number use one, whatever the machine's locale.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
// A fixed seed repeats the same call intervals, top sockets, channels and durations on every run,
// given the same commands.
UnityEngine.Random.InitState(1);
Scene.Build(Scene.NewLevel());
// In this first frame every Start runs before any Update, so the sockets have registered when the
// controller's first Update calls StartLevel and hangs the cables that the lines below list.
Engine.Frame();

string At(Component c) => $"at {c.transform.position.x} {c.transform.position.y}";
for (int i = 0; i < TopSocketController.topSockets.Count; i++)
{
    Console.WriteLine($"top socket {i} {At(TopSocketController.topSockets[i])}");
}
foreach (Socket socket in SocketController.sockets.Where(s => s.cableInSocket))
{
    Console.WriteLine($"cable end {At(socket.cableInSocket.terminalSection)} channel {socket.cableInSocket.channel.name}");
}
Console.WriteLine($"diary {At(Diary.instance)}");

void Run(float seconds)
{
    // Runs seconds × 60 frames, rounded, and at least one. For example, wait 0.5 runs 30 frames,
    // and Run(0) runs one frame, so scripts see a new mouse position or axis in their Update.
    for (int frame = 0; frame < Math.Max(1, Math.Round(seconds * 60)); frame++) Engine.Frame();
}

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        switch (word[0])
        {
            case "mouse": Input.mousePosition = new Vector3(float.Parse(word[1]), float.Parse(word[2]), 0); Run(0); break;
            // A pressed button is down in the next frame and up in the one after, so two frames
            // let the scripts see both the down and the up of the click.
            case "click": case "rclick": Input.PressMouseButton(word[0] == "click" ? 0 : 1); Run(2 / 60f); break;
            case "axis": Input.SetAxis(word[1], float.Parse(word[2])); Run(0); break;
            case "ui": EventSystem.current.pointerOverGameObject = word[1] == "on"; Run(0); break;
            case "wait": Run(float.Parse(word[1])); break;
            // Unknown words and missing arguments both land in the help text. An empty line gives
            // an empty array, so word[0] throws IndexOutOfRangeException.
            default: throw new FormatException();
        }
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
    {
        Console.WriteLine("commands: mouse X Y | click | rclick | axis Horizontal V | axis Vertical V | ui on | ui off | wait S");
        // A line that was not understood prints only the help and no state line.
        continue;
    }
    IncomingConnectionController controller = IncomingConnectionController.instance;
    Vector3 angles = Camera.main.transform.rotation.eulerAngles;
    Console.WriteLine($"t={Time.time:F2} cursor={CursorBehaviour.instance.currentState} top sockets: "
        + string.Join(", ", TopSocketController.topSockets.Select((s, i) => $"{i} {s.currentState} {(s.channel ? s.channel.name : "-")}"))
        + $" | completed {controller.callsCompleted} failed {controller.callsFailed} stress {controller.stress} | camera {angles.x:F1} {angles.y:F1} {angles.z:F1}");
}
