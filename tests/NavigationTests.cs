/*
 * Drives the game with simulated mouse, pointer and key input and checks where it ends up: the
 * overview's scroll bounds, a locked level, and the Home and Escape steps back to quitting. Each
 * test rebuilds the game through World, advances frames with Host.step or Host.run, then reads
 * state back from the camera, UI.instance, Main.instance and Program.screen.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class NavigationTests
{
    static float camX { get { return Camera.main.transform.position.x; } }
    static GameObject home { get { return UI.instance.homeButton.gameObject; } }

    /// <summary>Holds the mouse at fromX, then at toX (a frame each); with release it lets go and lets the camera glide out.</summary>
    static void drag(float fromX, float toX, bool release)
    {
        // Both points lie at y 384, half the 768-pixel screen height World.reset sets, and each
        // gets its own frame so the game sees the move.
        Host.mouse(new Vector3(fromX, 384, 0), true); Host.step();
        Host.mouse(new Vector3(toX, 384, 0), true); Host.step();
        if (!release) return;
        // Four seconds of frames let the camera's glide settle before it is read.
        Host.mouse(new Vector3(toX, 384, 0), false); Host.run(4f);
    }

    [Fact]
    public void startButtonOpensTheOverviewWithHomeButton()
    {
        World.startGame();
        World.openOverview();
        Assert.Null(GameObject.Find("Startpage"));
        Assert.NotNull(World.levelButton("Skijumping"));
        Assert.True(home.activeInHierarchy);
    }

    [Fact]
    public void dragScrollsWithinTheBoundsButNotWhileAButtonIsPressedOrTheShopIsOpen()
    {
        World.startGame();
        World.openOverview();
        // An 800-pixel drag to the left stops the camera at its right bound, x 40, and dragging
        // back right returns it to the left bound, 0.
        drag(900, 100, true);
        Assert.Equal(40f, camX);
        drag(100, 900, true);
        Assert.Equal(0f, camX);

        // With Home held down the drag must not scroll; the pointer then leaves Home and releases,
        // so later steps start with a free pointer.
        Host.pointerDown(home);
        drag(600, 400, false);
        Assert.Equal(0f, camX);
        Host.pointerExit(home);
        Host.mouse(Vector3.zero, false); Host.run(0.5f);

        Host.tap(UI.instance.overviewIPAButton.gameObject); Host.run(0.5f);
        Assert.True(UI.instance.bundlePreviewPanel.gameObject.activeInHierarchy);
        drag(600, 400, true);
        Assert.Equal(0f, camX);
    }

    [Fact]
    public void aLockedLevelShowsItsPadlockAndOpensNothing()
    {
        World.startGame();
        World.openOverview();
        bool opened = false;
        // opened turns true only if the SkiSlalom scene gets loaded, so it shows whether the
        // locked button started the level.
        Host.registerScene("SkiSlalom", () => opened = true);
        LevelButton button = World.levelButton("SkiSlalom").GetComponent<LevelButton>();
        Assert.True(button.lockedBase.activeSelf);
        Host.pointerDown(button.gameObject); Host.run(0.4f);
        Assert.True(button.padlock.activeSelf);
        Assert.Equal(1f, button.padlock.transform.localScale.x, 2);
        Host.pointerUp(button.gameObject); Host.run(3f);
        Assert.False(opened);
        Assert.Equal("levelOverview", Main.instance.currentPanelName);
        Assert.Equal("level overview", Program.screen());
    }

    /// <summary>
    /// True once a Framework scene is loaded and the progress bar is off x 0;
    /// backIsIgnoredWhileTheLoadingBarShows treats x 0 as the bar showing, so this reads as the bar
    /// hidden again.
    /// </summary>
    static bool frameworkBack() { return Enumerable.Range(0, SceneManager.sceneCount).Any(i => SceneManager.GetSceneAt(i).name == "Framework") && Progressbar.instance.transform.position.x != 0f; }

    static string[] medalsShown(string level) { return World.levelButton(level).GetComponent<LevelButton>().medals.Where(m => m.activeInHierarchy).Select(m => m.name).ToArray(); }

    [Fact]
    public void homeAndBackStepFromTheGameToTheOverviewToTheStartPageAndThenQuit()
    {
        GameBase gb = GameScene.open("SnowboardCross");
        Assert.True(home.activeInHierarchy);
        Main.instance.registerMedal("SKIJUMPING", "BronzeMedal");
        Host.tap(home);
        Assert.True(World.runUntil(() => Program.screen() == "level overview"), "overview not reached");
        Assert.True(frameworkBack());
        Assert.Equal(new[] { "BronzeMedal" }, medalsShown("Skijumping")); // button names match in any case
        Assert.False(gb.gameStartScreen.startButton.enable);
        Assert.Null(GameObject.Find("Game"));
        // The first Escape goes back to the start page; the extra second of frames shows it did
        // not also quit before the second Escape.
        Host.key(KeyCode.Escape);
        Assert.True(World.runUntil(() => Program.screen() == "start page"));
        Assert.False(home.activeInHierarchy);
        Host.run(1f);
        Assert.False(Host.quit);
        Host.key(KeyCode.Escape); Host.step();
        Assert.True(Host.quit);
    }

    [Fact]
    public void backIsIgnoredWhileTheLoadingBarShows()
    {
        World.startGame();
        Host.tap(GameObject.Find("Startpage/StartButton"));
        // Escape is sent while the bar sits at x 0, during the load into the overview.
        Assert.True(World.runUntil(() => Progressbar.instance.transform.position.x == 0f));
        Host.key(KeyCode.Escape);
        Assert.True(World.runUntil(() => Program.screen() == "level overview"));
        Host.run(2f);
        Assert.Equal("level overview", Program.screen());
        Assert.False(Host.quit);
    }
}
