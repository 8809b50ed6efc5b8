// The objects every discipline's game scene holds, as the scene would hold them, with just the fields
// the game's code looks up: "Game" (GameBase, SetScreensActive), its Scene, GameInterface (StopLight,
// StopWatch, result panels and labels), GameStartScreen (start button, the discipline's tutorial),
// Podium (places, CharacterFrontal figures, end-screen buttons) and the scene's "SFX" sounds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// build assembles one game scene inside a single Host.build; standalone, register and open decide
/// how that scene is reached, and the remaining helpers drive or inspect it.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Maps a discipline name to the tutorial component its start screen gets; a name missing here
    /// yields a start screen whose tutorial stays null.
    /// </summary>
    static readonly Dictionary<string, Type> tutorials = new Dictionary<string, Type> {
        { "Skijumping", typeof(TutorialSkijumping) }, { "SkiFreestyle", typeof(TutorialSkiFreestyle) }, { "SkiCross", typeof(TutorialSkiCross) },
        { "SnowboardCross", typeof(TutorialSnowboard) }, { "CrossCountrySkiing", typeof(TutorialCrossCountry) }, { "Biathlon", typeof(TutorialBiathlon) },
        { "SpeedSkating", typeof(TutorialSpeedSkating) }, { "Curling", typeof(TutorialCurling) }, { "IceHockey", typeof(TutorialIceHockey) },
        { "Luge", typeof(TutorialLuge) }, { "Shorttrack", typeof(TutorialShorttrack) }, { "SkiSlalom", typeof(TutorialSlalom) },
        { "SuperG", typeof(TutorialSuperG) }, { "FigureSkating", typeof(TutorialFigureSkating) } };

    public static GameObject make(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        // SetParent with false keeps the local transform at its default, so the child sits at its
        // parent's origin; without a parent the object stays at the scene root.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    public static T add<T>(string name, Transform parent = null) where T : Component { return make(name, parent).AddComponent<T>(); }

    public static RectTransform rect(string name, Transform parent, float x, float y)
    {
        // A RectTransform placed by anchoredPosition; the result panels use x 600 with rows at y
        // 100, 0 and -100.
        RectTransform r = make(name, parent).AddComponent<RectTransform>();
        r.anchoredPosition = new Vector2(x, y);
        return r;
    }

    /// <summary>Sounds as SoundFX finds them: root/Sounds/name, each an AudioSource with a Sound.</summary>
    public static void sounds(string root, params string[] names)
    {
        // Every call makes a new root object, so each call creates its own root/Sounds folder.
        Transform folder = make("Sounds", make(root).transform).transform;
        foreach (string n in names) { GameObject s = make(n, folder); s.AddComponent<AudioSource>(); s.AddComponent<Sound>(); }
    }

    /// <summary>The game scene's objects. addDiscipline runs inside the same build, before any Awake.</summary>
    public static GameBase build(string gameName, Action<GameBase> addDiscipline = null)
    {
        GameBase gb = null;
        // gb is assigned inside the closure, so it is only set once Host.build has run it.
        Host.build(() =>
        {
            gb = add<GameBase>("Game");
            gb.gameName = gameName;
            gb.rivals = new List<Character>();
            // The race content sits under its own Scene child, so it can be made inactive while
            // the start screen or the podium is shown.
            gb.scene = make("Scene", gb.transform);
            gb.gameInterface = gameInterface(gb);
            gb.gameStartScreen = startScreen(gb);
            gb.podium = podium(gb);
            // SetScreensActive receives the start screen and podium objects it switches.
            SetScreensActive screens = gb.gameObject.AddComponent<SetScreensActive>();
            screens.startscreen = gb.gameStartScreen.gameObject;
            screens.podium = gb.podium.gameObject;
            // startShot is among these sounds; the flow tests fetch it through SoundFX.
            sounds("SFX", "atmo", "startBeep", "startShot", "finalApplaus", "targetApplaus");
            // The discipline hook runs last, so the interface, start screen and podium already
            // exist when it adds racers or a pistol.
            if (addDiscipline != null) addDiscipline(gb);
        });
        return gb;
    }

    static GameInterface gameInterface(GameBase gb)
    {
        GameInterface gi = add<GameInterface>("GameInterface", gb.transform);
        Transform t = gi.transform;
        gi.gameBase = gb;
        gi.stopLight = add<StopLight>("StopLight", t);
        // The stop light and stopwatch each get a CanvasGroup.
        gi.stopLight.gameObject.AddComponent<CanvasGroup>();
        gi.stopLight.red = make("Red", gi.stopLight.transform);
        gi.stopLight.green = make("Green", gi.stopLight.transform);
        gi.stopWatch = add<StopWatch>("StopWatch", t);
        gi.stopWatch.gameObject.AddComponent<CanvasGroup>();
        gi.stopWatchLabel = add<Text>("Label", gi.stopWatch.transform);
        PointResultPanel points = add<PointResultPanel>("PointResultPanel", t);
        points.label = add<Text>("Label", points.transform);
        points.rectTrans = points.gameObject.AddComponent<RectTransform>();
        // Placed at y -300, below the three result rows.
        points.rectTrans.anchoredPosition = new Vector2(0, -300);
        gi.resultPanels = new List<PointResultPanel> { points };
        gi.panelHein = rect("PanelHein", t, 600, 100);
        gi.panelFiete = rect("PanelFiete", t, 600, 0);
        gi.panelHinnerk = rect("PanelHinnerk", t, 600, -100);
        gi.resultHeinLabel = add<Text>("Result", gi.panelHein); gi.positionHeinLabel = add<Text>("Position", gi.panelHein);
        gi.resultFieteLabel = add<Text>("Result", gi.panelFiete); gi.positionFieteLabel = add<Text>("Position", gi.panelFiete);
        gi.resultHinnerkLabel = add<Text>("Result", gi.panelHinnerk); gi.positionHinnerkLabel = add<Text>("Position", gi.panelHinnerk);
        // Predefined panels exist only for Hein and Hinnerk, at the same rows as their normal
        // panels.
        gi.panelHeinPredefined = rect("PanelHeinPredefined", t, 600, 100);
        gi.panelHinnerkPredefined = rect("PanelHinnerkPredefined", t, 600, -100);
        gi.predefinedHeinResultLabel = add<Text>("Result", gi.panelHeinPredefined);
        gi.predefinedHinnerkResultLabel = add<Text>("Result", gi.panelHinnerkPredefined);
        gi.meterStatus = rect("MeterStatus", t, 300, 140);
        gi.meterStatusLabel = add<Text>("Label", gi.meterStatus);
        gi.remainingTimePanel = rect("RemainingTime", t, -300, -140);
        gi.remainingTimeLabel = add<Text>("Label", gi.remainingTimePanel);
        // Lap panels sit at x -400 in the same three rows as the result panels.
        gi.lapPanelHein = rect("LapHein", t, -400, 100); gi.heinLap = add<Text>("Label", gi.lapPanelHein);
        gi.lapPanelFiete = rect("LapFiete", t, -400, 0); gi.fieteLap = add<Text>("Label", gi.lapPanelFiete);
        gi.lapPanelHinnerk = rect("LapHinnerk", t, -400, -100); gi.hinnerkLap = add<Text>("Label", gi.lapPanelHinnerk);
        return gi;
    }

    static GameStartScreen startScreen(GameBase gb)
    {
        GameStartScreen s = add<GameStartScreen>("GameStartScreen", gb.transform);
        s.gameBase = gb;
        s.startButton = add<GameStartButton>("StartButton", s.transform);
        s.startButton.startScreen = s;
        s.title = add<Text>("Title", s.transform);
        s.renderer = add<SpriteRenderer>("Background", s.transform);
        s.bg = add<Image>("Bg", s.transform);
        s.decoHolder = make("Deco", s.transform).transform;
        // A single Flake sprite, so decoHolder.GetChild(0) is a SpriteRenderer, as the flow test
        // reads it.
        add<SpriteRenderer>("Flake", s.decoHolder);
        if (tutorials.TryGetValue(gb.gameName, out Type type))
        {
            // The component type is only known at run time, so AddComponent(Type) is used and the
            // result cast to TutorialBase.
            TutorialBase tut = (TutorialBase)make("Tutorial", s.transform).AddComponent(type);
            tut.gameBase = gb;
            tut.anim = tut.gameObject.AddComponent<Animator>();
            tut.hand = make("Hand", tut.transform);
            tut.hand.transform.localPosition = new Vector3(2, -2, 0);
            tut.skeletonHolder = make("Skeleton", tut.transform);
            tut.skeletonAnimation = tut.skeletonHolder.AddComponent<SkeletonAnimation>();
            // One Shape renderer makes rendererList[0] exist; the image list starts empty.
            tut.rendererList = new List<SpriteRenderer> { add<SpriteRenderer>("Shape", tut.transform) };
            tut.imageRendererList = new List<Image>();
            // Biathlon also gets a shooting range, and one Bg renderer serves as bg and c1 to c5
            // alike.
            if (tut is TutorialBiathlon tb) { tb.shootingRange = make("ShootingRange", tut.transform); tb.bg = tb.c1 = tb.c2 = tb.c3 = tb.c4 = tb.c5 = add<SpriteRenderer>("Bg", tut.transform); }
            s.tutorial = tut;
        }
        return s;
    }

    static Podium podium(GameBase gb)
    {
        Podium p = add<Podium>("Podium", gb.transform);
        Transform t = p.transform;
        p.gameBase = gb;
        p.sky = add<Image>("Sky", t);
        p.positions = new List<Transform>();
        // Place 1 is at (0, 1), place 2 at (-2, 0.5) and place 3 at (2, 0), so first place stands
        // highest and in the middle.
        float[] xs = { 0, -2, 2 }, ys = { 1, 0.5f, 0 };
        for (int i = 0; i < 3; i++)
        {
            p.positions.Add(make("Place" + (i + 1), t).transform);
            p.positions[i].localPosition = new Vector3(xs[i], ys[i], 0);
        }
        // All three figures start at (0, -5), away from every place, so a figure found at a
        // place's position has been moved there.
        p.fiete = frontal("Fiete", t); p.hein = frontal("Hein", t); p.hinnerk = frontal("Hinnerk", t);
        p.buttons = add<GameEndScreenButtons>("EndScreenButtons", t);
        p.buttons.bg = add<Image>("Bg", p.buttons.transform);
        // positionObject hangs under the podium, not under the buttons, so it marks a fixed target
        // the buttons slide to.
        p.buttons.positionObject = make("ButtonsPosition", t);
        // Each button is given the podium it belongs to.
        button<ReplayGameButton>("ReplayButton", p.buttons.transform).podium = p;
        button<CloseGameButton>("CloseButton", p.buttons.transform).podium = p;
        return p;
    }

    static CharacterFrontal frontal(string name, Transform parent)
    {
        CharacterFrontal f = add<CharacterFrontal>(name, parent);
        f.skeletonAnimation = f.gameObject.AddComponent<SkeletonAnimation>();
        f.transform.localPosition = new Vector3(0, -5, 0);
        return f;
    }

    static T button<T>(string name, Transform parent) where T : ButtonBase
    {
        T b = add<T>(name, parent);
        b.face = make("Face", b.transform);
        b.outline = add<Image>("Outline", b.transform).gameObject;
        b.icon = add<Image>("Icon", b.transform).gameObject;
        return b;
    }

    /// <summary>A racer (Character) of SpeedSkating/Biathlon in the scene, set as gb.fiete/hein/hinnerk and a rival.</summary>
    public static Character character(GameBase gb, string playerName)
    {
        // Racers live under the Scene child, so they are hidden along with it.
        Character c = add<Character>(playerName, gb.scene.transform);
        c.playerName = playerName;
        c.gameBase = gb;
        c.gameInterface = gb.gameInterface;
        c.skeletonAnimation = c.gameObject.AddComponent<SkeletonAnimation>();
        c.body = c.gameObject.AddComponent<Rigidbody2D>();
        c.wheelJoint = c.gameObject.AddComponent<WheelJoint2D>();
        c.coll = c.gameObject.AddComponent<BoxCollider2D>();
        c.shadow = make("Shadow", c.transform);
        // Only Fiete triggers the camera.
        c.isCameraTrigger = playerName == "Fiete";
        Transform s = make("Sounds", c.transform).transform;
        foreach (string n in new[] { "moving", "idle", "running", "jump" }) add<AudioSource>(n, s);
        // Any name other than Fiete or Hein is stored as hinnerk.
        if (playerName == "Fiete") gb.fiete = c; else if (playerName == "Hein") gb.hein = c; else gb.hinnerk = c;
        // rivals ends up holding every racer built, Fiete included.
        gb.rivals.Add(c);
        return c;
    }

    /// <summary>
    /// Builds Fiete, Hein and Hinnerk in that order.
    /// </summary>
    public static void racers(GameBase gb) { foreach (string n in new[] { "Fiete", "Hein", "Hinnerk" }) character(gb, n); }

    public static Pistol pistol(GameBase gb)
    {
        Pistol p = add<Pistol>("Pistol", gb.scene.transform);
        p.gameBase = gb;
        p.gameObject.AddComponent<SkeletonAnimation>();
        // The pistol is placed in the scene and stored on the GameBase.
        gb.pistol = p;
        return p;
    }

    /// <summary>The game scene alone, on a bare host (camera with Pinhole and CameraDrag, an object "Main"
    /// for the medals, no content data): as Main.showUI leaves it, start screen shown and start button enabled.</summary>
    public static GameBase standalone(string gameName, Action<GameBase> addDiscipline = null)
    {
        // Starts from a reset world with only a camera and a Main object, not the first scene or
        // the overview.
        World.reset();
        Host.build(() =>
        {
            Camera cam = add<Camera>("Main Camera");
            cam.orthographic = true;
            // An orthographic camera 10 units back; the podium test expects the podium to turn
            // orthographic off.
            cam.orthographicSize = 7.68f;
            cam.transform.position = new Vector3(0, 0, -10);
            cam.gameObject.AddComponent<Pinhole>().trigger = make("PinholeTrigger", cam.transform);
            cam.gameObject.AddComponent<CameraDrag>();
            // Main is present so the game has somewhere to store its medal.
            add<Main>("Main");
        });
        GameBase gb = build(gameName, addDiscipline);
        // One frame runs over the new objects before ativateGame is called directly.
        Host.step();
        gb.ativateGame();
        return gb;
    }

    /// <summary>Registers the scene with the host, so Main.setNewGame(gameName) loads it.</summary>
    public static void register(string gameName, Action<GameBase> addDiscipline = null)
    {
        // The host keeps the builder and runs build only when the scene loads, so a replay gets
        // fresh objects.
        Host.registerScene(gameName, () => build(gameName, addDiscipline));
    }

    /// <summary>The whole way in: first scene → start page → overview → the level button (Main.setNewGame
    /// for a locked level) → the game's start screen, once Main.showUI has run: the opening has finished, the
    /// game's buttons are up and the start button is enabled, as a player sees it before tapping.</summary>
    public static GameBase open(string gameName, Action<GameBase> addDiscipline = null)
    {
        World.startGame();
        register(gameName, addDiscipline);
        World.openOverview();
        // ?. gives null when no button has this name; a missing or locked button falls back to
        // calling setNewGame directly.
        LevelButton b = World.levelButton(gameName)?.GetComponent<LevelButton>();
        if (b != null && b.unlocked) Host.tap(b.gameObject); else Main.instance.setNewGame(gameName);
        // The screen counts as reached once Main holds the game, the Pinhole has finished and the
        // start button is enabled.
        Assert.True(World.runUntil(() => Main.instance.currentGameBase != null && !Pinhole.instance.enabled && startEnabled(Main.instance.currentGameBase)), gameName + " start screen not reached");
        return Main.instance.currentGameBase;
    }

    /// <summary>
    /// False once the start screen has been destroyed, because Unity's == then reports it as null.
    /// </summary>
    public static bool startEnabled(GameBase gb) { return gb.gameStartScreen != null && gb.gameStartScreen.startButton.enable; }

    /// <summary>Start button → Pinhole → scene prepared → GameBase.setToPreparePosition (start screen destroyed).</summary>
    public static void start(GameBase gb)
    {
        Host.pointerDown(gb.gameStartScreen.startButton.gameObject);
        // Returns once the start screen is destroyed, failing after 5 s.
        Assert.True(World.runUntil(() => gb.gameStartScreen == null, 5f), "the start screen did not close");
    }

    /// <summary>The medal Main stored for a level (what the level button shows after the Framework reloads).</summary>
    public static string medal(string gameName)
    {
        // Reads Main's private levelButtonSettings by reflection; each entry is a Hashtable keyed
        // by buttonName and medalName, and a level with no entry gives null.
        var list = (List<Hashtable>)typeof(Main).GetField("levelButtonSettings", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Main.instance);
        foreach (Hashtable h in list) if ((string)h["buttonName"] == gameName) return (string)h["medalName"];
        return null;
    }

    /// <summary>The medal Main stored for the game, and who stands on which place of the podium with its medal pose.</summary>
    public static void podiumShows(GameBase gb, string gameName, string medal, params string[] order)
    {
        Assert.True(World.runUntil(() => gb.podium.gameObject.activeSelf, 8f), "podium not shown");
        Assert.Equal(medal, GameScene.medal(gameName));
        Podium p = gb.podium;
        // order must hold at least three of these names; any other name makes the dictionary
        // lookup throw.
        var figures = new Dictionary<string, CharacterFrontal> { { "Fiete", p.fiete }, { "Hein", p.hein }, { "Hinnerk", p.hinnerk } };
        string[] poses = { "gold", "silver", "bronze" };
        for (int i = 0; i < 3; i++)
        {
            // order[i] must stand on place i in pose poses[i]; with order Fiete, Hein, Hinnerk,
            // Fiete is at positions[0] in the gold pose.
            Assert.Equal(p.positions[i].position, figures[order[i]].transform.position);
            Assert.Equal(poses[i], figures[order[i]].skeletonAnimation.state.GetCurrent(0).ToString());
        }
    }
}
