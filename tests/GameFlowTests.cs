/*
 * Drives the game's flow through the host and world helpers: opening a discipline from the level
 * overview, finishing a race to reach the podium, replaying or closing from the podium, the start
 * screen's tutorial and start sequence, and where the podium puts each figure. Each test builds
 * its world through World.startGame, GameScene.open or GameScene.standalone. It then advances
 * simulated time with Host.run or World.runUntil and checks scene objects, Main's state and the
 * progress bar. The bar at x == 0 counts as shown and any other x as moved away, so several waits
 * poll its position.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameFlowTests
{
    /// <summary>
    /// Walks scene indices 0 to sceneCount-1 and compares names exactly, so a scene that is not
    /// loaded, or a name that differs in case, gives false.
    /// </summary>
    static bool loaded(string scene) { return Enumerable.Range(0, SceneManager.sceneCount).Any(i => SceneManager.GetSceneAt(i).name == scene); }

    /// <summary>Speed skating: no discipline class, its racers and the pistol start it.</summary>
    static void speedSkating(GameBase gb) { GameScene.racers(gb); GameScene.pistol(gb); }

    /// <summary>The finish order of a race, then the podium once its buttons have slid in.</summary>
    static void toPodium(GameBase gb, params string[] order)
    {
        // Finishers are reported in the order given, so the first name takes first place;
        // "Hinnerk", "Fiete", "Hein" puts Hinnerk on gold.
        foreach (string n in order) gb.finishRace(n);
        Assert.True(World.runUntil(() => gb.podium.gameObject.activeInHierarchy, 6f), "podium not shown");
        // The extra 2.5 s lets the end-screen buttons finish sliding before callers tap them or
        // compare them with positionObject.
        Host.run(2.5f);
    }

    [Fact]
    public void openingAnUnlockedGameLoadsItsSceneAndShowsItsStartScreen()
    {
        // Registering before opening the overview lets the host build the SkiFreestyle scene when
        // its level button is tapped.
        World.startGame();
        GameScene.register("SkiFreestyle");
        World.openOverview();
        Host.tap(World.levelButton("SkiFreestyle"));
        // While the bar sits at x = 0 it labels the game being loaded.
        Assert.True(World.runUntil(() => Progressbar.instance.transform.position.x == 0f), "progress bar not shown");
        Assert.Equal("SkiFreestyle", Progressbar.instance.label.text);
        // Once "Game" exists, the Framework scene and its LevelOverview are gone, so the game
        // scene replaces the overview instead of joining it.
        Assert.True(World.runUntil(() => GameObject.Find("Game") != null));
        Assert.False(loaded("Framework"));
        Assert.Null(GameObject.Find("LevelOverview"));
        // The start button is enabled only after Main holds the new GameBase, and by then the bar
        // has left x = 0.
        Assert.True(World.runUntil(() => Main.instance.currentGameBase != null && GameScene.startEnabled(Main.instance.currentGameBase)), "start button not enabled");
        GameBase gb = GameObject.Find("Game").GetComponent<GameBase>();
        Assert.Same(gb, Main.instance.currentGameBase);
        Assert.NotEqual(0f, Progressbar.instance.transform.position.x);
        GameStartScreen screen = gb.gameStartScreen;
        Assert.True(screen.gameObject.activeInHierarchy);
        // The race scene stays inactive for as long as the start screen is up.
        Assert.False(gb.scene.activeSelf);
        Assert.Equal("SKI FREESTYLE", screen.title.text);
        // Cast to Color32 so each channel compares as an exact byte rather than as a float.
        Assert.Equal(new Color32(0x41, 0x77, 0xff, 0xff), (Color32)screen.bg.color);
        Assert.Equal(new Color32(0xf0, 0x00, 0x52, 0xff), (Color32)screen.renderer.color);
        Assert.Equal(new Color32(0x61, 0x8d, 0xfc, 0xff), (Color32)screen.decoHolder.GetChild(0).GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void closingThePodiumShowsTheMedalOnTheLevelButton()
    {
        // Hein, Fiete and Hinnerk cross the line in that order.
        GameBase gb = GameScene.open("SkiCross");
        toPodium(gb, "Hein", "Fiete", "Hinnerk");
        Host.tap(gb.podium.buttons.transform.Find("CloseButton").gameObject);
        // Waits for the Framework to load again and for the bar to move off x = 0.
        Assert.True(World.runUntil(() => loaded("Framework") && Progressbar.instance.transform.position.x != 0f), "overview not reloaded");
        Assert.Equal("level overview", Program.screen());
        Assert.Null(GameObject.Find("Game"));
        LevelButton button = World.levelButton("SkiCross").GetComponent<LevelButton>();
        Assert.True(button.medalHolder.activeSelf);
        // With Fiete second in this finish order, exactly one medal object is active, and it is
        // SilverMedal.
        Assert.Equal(new[] { "SilverMedal" }, button.medals.Where(m => m.activeSelf).Select(m => m.name));
        // A level that was not played keeps its medal holder hidden, so the medal is stored per
        // level.
        Assert.False(World.levelButton("Skijumping").GetComponent<LevelButton>().medalHolder.activeSelf);
    }

    [Fact]
    public void replayReloadsTheGameAndSkipsTheStartScreen()
    {
        // SpeedSkating has no discipline class, so speedSkating adds the racers and the pistol.
        GameBase first = GameScene.open("SpeedSkating", speedSkating);
        toPodium(first, "Fiete", "Hein", "Hinnerk");
        Host.tap(first.podium.buttons.transform.Find("ReplayButton").gameObject);
        GameBase gb = null;
        // The assignment inside the lambda keeps the GameBase seen on the poll that succeeds,
        // which must be a different object from the first game.
        Assert.True(World.runUntil(() => (gb = Main.instance.currentGameBase) != null && gb != first), "game not reloaded");
        // Unity's overloaded == reports a destroyed object as null; Assert.Null would test the C#
        // reference, which is still set.
        Assert.True(first == null);
        Assert.Equal("SpeedSkating", gb.gameName);
        Assert.True(Main.replayGame);
        // On a replay the start screen is inactive from the start; once the race begins without a
        // tap it is destroyed.
        Assert.False(gb.gameStartScreen.gameObject.activeSelf);
        Assert.True(World.runUntil(() => gb.gameEnable, 6f), "the race did not start");
        Assert.Null(gb.gameStartScreen);
        Assert.True(gb.scene.activeSelf);
        Assert.Empty(gb.runningInList);
        Assert.True(World.runUntil(() => gb.hein.enableToMove && gb.hinnerk.enableToMove, 1f));
    }

    [Fact]
    public void startScreenTutorialStartAndARaceLeftIdleReturnsToTheOverview()
    {
        GameBase gb = GameScene.open("SpeedSkating", speedSkating);
        GameStartScreen screen = gb.gameStartScreen;
        TutorialBase tutorial = screen.tutorial;
        Assert.Equal("SPEED SKATING", screen.title.text);
        Assert.IsType<TutorialSpeedSkating>(tutorial);
        Assert.Equal(new Color32(0xcd, 0x06, 0x51, 0xff), (Color32)tutorial.rendererList[0].color);
        // The demo loops; the animator reaching "tab" within 3 s shows it is playing.
        Assert.True(World.runUntil(() => tutorial.anim.currentState == "tab", 3f), "tutorial not playing");
        Assert.Equal("speedskating_04_running", tutorial.skeletonAnimation.state.GetCurrent(0).ToString());

        // Pressing start stops the demo at once and returns its animator to tabDefault.
        Host.pointerDown(screen.startButton.gameObject);
        Assert.True(tutorial.isStopped);
        Assert.Equal("tabDefault", tutorial.anim.currentState);
        // The scene turns active first, but gameEnable stays false until the start shot.
        Assert.True(World.runUntil(() => gb.scene.activeSelf, 2f), "scene not prepared");
        Assert.False(gb.gameEnable);
        // The sound is fetched before the start so that isPlaying can be checked right after the
        // race begins.
        Sound shot = SoundFX.getSound("startShot");
        Assert.True(World.runUntil(() => gb.gameEnable, 6f), "the race did not start");
        Assert.True(screen == null);
        Assert.True(shot.sound.isPlaying);
        Assert.True(World.runUntil(() => gb.hein.enableToMove && gb.hinnerk.enableToMove, 1f));

        // After 58 s with no input the game panel is still up; within the next 6 s the idle race
        // ends, the game is unloaded and the Framework overview returns.
        Host.run(58f);
        Assert.Equal("game", Main.instance.currentPanelName);
        Assert.True(World.runUntil(() => Program.screen() == "level overview", 6f), "idle race did not return");
        Assert.Null(GameObject.Find("Game"));
        Assert.True(loaded("Framework"));
    }

    /// <summary>Closing the start screen stops each looping demo; the ice hockey overlay plays with short slides.</summary>
    [Fact]
    public void aStoppedTutorialDemoStaysStill()
    {
        Spine.Animation.placeholderDuration = 0.5f; // clips shorter than the ice hockey overlay's 0.8 s
        // finally puts the default clip length back, so later tests see 1 s clips even if an
        // assertion fails.
        try
        {
            foreach (string game in new[] { "Biathlon", "IceHockey", "SkiSlalom", "SpeedSkating", "Luge", "SuperG", "SkiFreestyle", "Skijumping", "SkiCross" })
            {
                // Each discipline is built standalone with all three racers.
                TutorialBase t = GameScene.standalone(game, GameScene.racers).gameStartScreen.tutorial;
                // 7.3 s lets each demo run into its loop; the ice hockey demo should then be in
                // its overlay state.
                Host.run(7.3f);
                if (t is TutorialIceHockey) Assert.Equal("IceHockey", t.anim.currentState);
                t.stopTutorial();
                // 2.1 s lets the stopped demo settle before its position is recorded.
                Host.run(2.1f);
                Vector3 at = t.skeletonHolder.transform.localPosition;
                Host.run(6f);
                // After 6 more seconds the animator must be at tabDefault, track 0 empty and the
                // skeleton unmoved; the game name identifies the discipline that failed.
                Assert.True(t.anim.currentState == "tabDefault" && t.skeletonAnimation.state.GetCurrent(0) == null && t.skeletonHolder.transform.localPosition == at, game);
            }
        }
        finally { Spine.Animation.placeholderDuration = 1f; }
    }

    [Fact]
    public void podiumPlacesFollowTheFinishOrder()
    {
        // Built standalone without racers, since only the podium is checked.
        GameBase gb = GameScene.standalone("SkiCross");
        Podium podium = gb.podium;
        toPodium(gb, "Hinnerk", "Fiete", "Hein");
        Assert.False(gb.scene.activeSelf);
        // Showing the podium hides the race scene and switches the camera from orthographic to
        // perspective.
        Assert.False(Camera.main.orthographic);
        // The first finisher stands on positions[0], the second on [1] and the third on [2].
        Assert.Equal(podium.positions[0].position, podium.hinnerk.transform.position);
        Assert.Equal(podium.positions[1].position, podium.fiete.transform.position);
        Assert.Equal(podium.positions[2].position, podium.hein.transform.position);
        Assert.Equal("gold", podium.hinnerk.skeletonAnimation.state.GetCurrent(0).ToString());
        Assert.Equal("silver", podium.fiete.skeletonAnimation.state.GetCurrent(0).ToString());
        Assert.Equal("bronze", podium.hein.skeletonAnimation.state.GetCurrent(0).ToString());
        // After toPodium's wait, the buttons have reached the spot marked by positionObject.
        Assert.Equal(podium.buttons.positionObject.transform.position, podium.buttons.transform.position);
    }
}
