// The example host's start: the scene, a first frame, then one command a line until the input ends
// or the game quits. Arguments: the screen's width and height (1280 720 by default).
using System;
using UnityEngine;

var host = args.Length == 2 ? new Host(int.Parse(args[0]), int.Parse(args[1])) : new Host(1280, 720);
Engine.Frame();

string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
{
    try
    {
        host.Run(line);
    }
    catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
    {
        Console.WriteLine("bad command: " + line);
    }
}
