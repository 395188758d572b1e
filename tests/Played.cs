using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test launches the example's level afresh and reads what the scripts log.
/// </summary>
public abstract class Played
{
    protected readonly StringWriter log = new StringWriter();
    protected Level level;

    protected Played()
    {
        PlayerPrefs.DeleteAll();
        Console.SetOut(log);
        level = Level.Launch();
    }

    protected int Logged(string line) => log.ToString().Split(line).Length - 1;
}
