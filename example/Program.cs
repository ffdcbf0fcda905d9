// The start: stands in for Unity's player. It loads the game's scene, runs its frames, hands typed
// commands to the scripts (see README.md) and prints what the screen shows after each one.
using System;
using System.Text;
using UnityEngine;

Console.OutputEncoding = Encoding.UTF8;
var scene = Scene.Load(args.Length > 0 ? args[0] : "PlayerPrefs.txt");
EngineLoop.Step();
Console.WriteLine(scene.Show());
string line;
while (!EngineLoop.HasQuit && (line = Console.ReadLine()) != null)
{
    if (line.Trim() == "")
        continue;
    Console.WriteLine("> " + line);
    try
    {
        scene.Run(line);
    }
    catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is IndexOutOfRangeException || e is ArgumentException)
    {
        Console.WriteLine("cannot run '" + line + "': " + e.Message);
    }
    Console.WriteLine(scene.Show());
}
