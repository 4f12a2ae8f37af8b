using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's level for each test, runs its frames and keeps what it prints.
/// </summary>
public abstract class GameTest
{
    readonly StringWriter output = new();

    protected GameTest()
    {
        Console.SetOut(output);
        UnityEngine.Random.InitState(1);
        Scenes.Register();
        SceneManager.LoadScene("Level");
        Run(1f / 60);
    }

    protected string Output => output.ToString();

    protected static Transform Player => GameObject.FindGameObjectWithTag("Player").transform;
    protected static GolemController Golem => GameObject.FindGameObjectWithTag("Golem").GetComponent<GolemController>();

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected int Count(string text)
    {
        return Output.Split(text).Length - 1;
    }

    /// <summary>
    /// Runs frames of 1/60 s for the given time with the keys held.
    /// </summary>
    protected static void Run(float seconds, params KeyCode[] keys)
    {
        for (var time = 0f; time < seconds; time += 1f / 60)
        {
            Input.SetKeys(keys);
            Engine.Step(1f / 60);
        }
    }

    /// <summary>
    /// Puts the golem into the zone for a frame, then far off it for another.
    /// </summary>
    protected static void Visit(string zone, params KeyCode[] keys)
    {
        Golem.transform.position = GameObject.Find(zone).transform.position;
        Run(0.01f, keys);
        Golem.transform.position = new Vector3(-50, 0, -50);
        Run(0.01f, keys);
    }
}
