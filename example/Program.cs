// The start: plays the engine's part for the game. It sets the stand-in up, builds the first scene,
// runs frames, taps through the start page to the level overview and back, and quits.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    static string lastScreen;

    /// <summary>The screen the player sees, read off the game's own objects.</summary>
    public static string screen()
    {
        if (Host.quit) return "quit";
        if (GameObject.Find("Main/Intro") != null) return "intro";
        GameObject start = GameObject.Find("Startpage");
        if (start != null && start.GetComponent<Startpage>().isEnable) return "start page";
        GameObject overview = GameObject.Find("LevelOverview");
        if (overview != null && UI.instance.homeButton.gameObject.activeInHierarchy && global::Main.instance.currentPanelName == "levelOverview") return "level overview";
        return lastScreen;
    }

    static bool runUntil(string wanted, float seconds)
    {
        for (float t = 0; t < seconds; t += 1f / 60f)
        {
            Host.step();
            string s = screen();
            if (s != lastScreen) { lastScreen = s; Console.WriteLine("== screen: " + s); }
            if (s == wanted) return true;
        }
        Console.WriteLine("!! did not reach " + wanted);
        return false;
    }

    public static int Main()
    {
        // The maker's teaser host, reached as the HTTP proxy by every WWW of this run.
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + TeaserHost.start());
        Environment.SetEnvironmentVariable("no_proxy", "");
        Host.reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "wintersports-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Application.persistentDataPath);
        Screen.width = 1024; Screen.height = 768;

        FirstScene.build();
        lastScreen = "intro";
        Console.WriteLine("== screen: intro");
        bool ok = runUntil("start page", 30f);

        ok = ok && tap("Startpage/StartButton") && runUntil("level overview", 10f);

        // A level of a bundle that is not bought: the padlock shows and nothing opens.
        if (ok)
        {
            GameObject locked = GameObject.Find("LevelOverview/Buttons/" + FirstScene.gameNames[13]);
            tap(locked);
            Host.run(1.5f);
            Console.WriteLine("== locked level " + locked.name + ": " + (global::Main.instance.currentPanelName == "levelOverview" ? "stays closed" : "opened"));
            ok = global::Main.instance.currentPanelName == "levelOverview";
        }

        ok = ok && back() && runUntil("start page", 10f);
        ok = ok && back() && runUntil("quit", 5f);
        return ok ? 0 : 1;
    }

    static bool tap(string path) { return tap(GameObject.Find(path)); }
    static bool tap(GameObject go)
    {
        if (go == null) return false;
        Console.WriteLine("-- tap " + go.name);
        Host.tap(go);
        return true;
    }

    static bool back()
    {
        Console.WriteLine("-- Back");
        Host.key(KeyCode.Escape);
        return true;
    }
}
