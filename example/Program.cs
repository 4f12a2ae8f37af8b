using System;
using System.IO;
using System.Linq;
using System.Globalization;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

/// <summary>
/// Does Unity's part: loads the level, steps frames at 1/60 s and feeds the player's keys from the
/// input file, whose lines read "seconds [keys held from then on]" ("#" starts a comment). It stops
/// at Application.Quit or at the end of the input.
/// </summary>
public static class Program
{
    const float FrameTime = 1f / 60;

    public static void Main(string[] args)
    {
        var script = File.ReadLines(args[0])
            .Select(line => line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries))
            .Where(words => words.Length > 0)
            .Select(words => (time: float.Parse(words[0], CultureInfo.InvariantCulture), keys: words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray()))
            .ToList();

        UnityEngine.Random.InitState(1);
        Scenes.Register();
        SceneManager.LoadScene("Level");
        var foot = 0;
        var stepTimer = 0f;
        for (var frame = 0; frame * FrameTime < script[^1].time && !Engine.QuitRequested; frame++)
        {
            var time = frame * FrameTime;
            Input.SetKeys(script.Last(line => line.time <= time).keys);
            Engine.Step(FrameTime);

            // The walk animation's footstep events, feet alternating.
            var golem = GameObject.FindGameObjectWithTag("Golem");
            stepTimer -= FrameTime;
            if (golem != null && golem.GetComponent<NavMeshAgent>().velocity.magnitude > 0.1f && stepTimer < 0)
            {
                golem.SendMessage("AnimEventFootstep", foot);
                foot = 1 - foot;
                stepTimer = 0.5f;
            }
            if (frame % 60 == 0)
            {
                Console.WriteLine($"{time:0}s player {Position("Player")} golem {Position("Golem")} camera {Position("MainCamera")}");
            }
        }
    }

    static string Position(string tag)
    {
        var found = GameObject.FindGameObjectWithTag(tag);
        return found == null ? "-" : found.transform.position.ToString();
    }
}
