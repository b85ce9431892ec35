using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The example's scene, loaded and past its first frame, with what it prints.
/// </summary>
public class Game : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();
    private readonly Host host;

    public Game(int width = 1280, int height = 720, bool paid = false)
    {
        Console.SetOut(output);
        host = new Host(width, height);
        Get<Controls>("Game").paid = paid;
        Engine.Frame();
    }

    /// <summary>
    /// Runs the host's commands and returns what they printed.
    /// </summary>
    public string Run(params string[] commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (var command in commands)
            host.Run(command);
        return output.ToString().Substring(start);
    }

    public string Printed => output.ToString();

    /// <summary>
    /// Puts the puck past a goal line, below the bar, and waits out the face-off: side 1 scores
    /// past x -4.1, side 2 past x 4.1.
    /// </summary>
    public void Score(int side, int goals)
    {
        for (int i = 0; i < goals; i++)
            Run(side == 1 ? "puck -4.5 1" : "puck 4.5 1", "wait 2");
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static string Sprite(string name) => Get<SpriteRenderer>(name).sprite.name;

    public static bool Active(string name) => GameObject.Find(name) != null;

    public static Vector3 Position(string name) => GameObject.Find(name).transform.position;

    public static float Angle(string name) => GameObject.Find(name).transform.rotation.eulerAngles.z;

    public void Dispose() => Console.SetOut(console);
}
