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

    public Game(int width = 1280, int height = 720)
    {
        Console.SetOut(output);
        host = new Host(width, height);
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

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static string Sprite(string name) => Get<SpriteRenderer>(name).sprite.name;

    public static bool Active(string name) => GameObject.Find(name) != null;

    public static Vector3 Position(string name) => GameObject.Find(name).transform.position;

    public void Dispose() => Console.SetOut(console);
}
