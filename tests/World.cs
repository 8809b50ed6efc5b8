using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the host for a test: a fresh engine, the first scene, frames until a condition holds.</summary>
public static class World
{
    /// <summary>A fresh engine with an empty persistentDataPath, nothing built yet.</summary>
    public static void reset()
    {
        Host.reset();
        Host.echo = false;
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "wintersports-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Application.persistentDataPath);
        Screen.width = 1024; Screen.height = 768;
        Main.replayGame = false;
        ContentData.xmlData = null;
    }

    /// <summary>The first scene, run through the intro to the start page.</summary>
    public static void startGame()
    {
        reset();
        FirstScene.build();
        Assert.True(runUntil(() => Program.screen() == "start page"), "start page not reached");
    }

    public static bool runUntil(Func<bool> condition, float seconds = 20f)
    {
        for (float t = 0; t < seconds; t += 1f / 60f)
        {
            if (condition()) return true;
            Host.step();
        }
        return condition();
    }

    /// <summary>Start page → level overview through the start button.</summary>
    public static void openOverview()
    {
        Host.tap(GameObject.Find("Startpage/StartButton"));
        Assert.True(runUntil(() => Program.screen() == "level overview"), "level overview not reached");
    }

    public static GameObject levelButton(string gameName) { return GameObject.Find("LevelOverview/Buttons/" + gameName); }
}
