// The start: does the engine's part for the game in src/. It builds the scenes (Scenes.cs), then
// reads commands from standard input, one a line, until the input ends or the game quits.
using System;
using System.Globalization;
using UnityEngine;

Scenes.Start("playerprefs.txt");
string line;
while (!Host.quit && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    Console.WriteLine("> " + line);
    float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
    switch (words[0])
    {
        case "wait": Host.Run(Number(1)); break;
        case "click": if (!Host.Click(words[1])) Console.WriteLine($"no button {words[1]} on screen"); break;
        case "press": Host.Press(Number(1), Number(2)); break;
        case "move": Host.Move(Number(1), Number(2)); break;
        case "release": Host.Release(); break;
        case "key" when Enum.TryParse(words[1], out KeyCode key): Host.Key(key); break;
        case "resize":
            Screen.width = (int)Number(1);
            Screen.height = (int)Number(2);
            break;
        case "show": Console.Write(Host.Describe()); break;
        default: Console.WriteLine("commands: wait S, click NAME, press X Y, move X Y, release, key Escape|R, resize W H, show"); break;
    }
}
