/*
 * Runs the shop end to end on a fresh game: the panel's labels and ticks, the parental gate's sum
 * task before a purchase, and what a failed or paid purchase leaves in BundleSettings, on the
 * level buttons and in bundleSettings.xml. Purchases pass the gate by reading the task label,
 * adding its numbers and tapping the matching numpad keys. StoreStandIn.payNextPurchase makes the
 * next purchase paid; the purchase tried here without it fails.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    static BundlePreviewPanel panel { get { return UI.instance.bundlePreviewPanel; } }
    static ParentalGate gate { get { return panel.parentalGate; } }
    /// <summary>
    /// World.reset gives each test its own empty persistentDataPath, so this file holds only what
    /// the test or start-up wrote.
    /// </summary>
    static string settingsFile { get { return Path.Combine(Application.persistentDataPath, "bundleSettings.xml"); } }
    static readonly string[] bundle01 = { "CrossCountrySkiing", "Biathlon", "SpeedSkating", "Curling", "IceHockey" };
    static readonly string[] bundle02 = { "Luge", "Shorttrack", "SkiSlalom", "SuperG", "FigureSkating" };

    /// <summary>
    /// Each tap gets 0.3 seconds of frames so the screen settles before the next read.
    /// </summary>
    static void press(GameObject go) { Host.tap(go); Host.run(0.3f); }

    /// <summary>Start-up with this bundleSettings.xml already saved in persistentDataPath.</summary>
    static void startWith(string settings)
    {
        World.reset();
        // Written after reset but before the first scene is built, so start-up finds it already
        // present.
        File.WriteAllText(settingsFile, settings);
        FirstScene.build();
        Assert.True(World.runUntil(() => Program.screen() == "start page"));
    }

    /// <summary>
    /// For a task like "12 + 7 =", the trailing '=' and spaces are trimmed and the rest is split at
    /// '+'; int.Parse accepts the spaces left around each number, giving 19.
    /// </summary>
    static int taskSum() { return gate.taskLabel.text.TrimEnd('=', ' ').Split('+').Sum(int.Parse); }

    /// <summary>
    /// Presses one numpad key per decimal digit, left to right: 19 taps NumPad1, then NumPad9.
    /// </summary>
    static void enter(int number) { foreach (char d in number.ToString()) press(GameObject.Find("UI/BundlePreviewPanel/ParentalGate/NumPad" + d)); }

    /// <summary>Overview shop button → purchase button → the gate answered right.</summary>
    static void buy(PurchaseButton button)
    {
        press(UI.instance.overviewIPAButton.gameObject);
        press(button.gameObject);
        enter(taskSum());
        Host.run(0.5f);
    }

    static bool unlocked(string level)
    {
        LevelButton b = World.levelButton(level).GetComponent<LevelButton>();
        // A level counts as unlocked only when its flag, its face and the hidden locked base all
        // agree.
        return b.unlocked && b.face.activeSelf && !b.lockedBase.activeSelf;
    }

    /// <summary>
    /// Matches the attribute text exactly, so name must come before unlocked, in double quotes.
    /// </summary>
    static bool savedUnlocked(string bundle) { return File.ReadAllText(settingsFile).Contains("name=\"" + bundle + "\" unlocked=\"true\""); }

    [Fact]
    public void shopPanelShowsLabelsPricesAndTicksAndCloses()
    {
        MoreAppsButton teaser = null;
        TeaserHost.start(MoreAppsTests.port);
        try
        {
            // The teaser host runs only while start-up loads the teaser, and finally stops it even
            // if the wait fails.
            startWith("<data><settings><bundle name=\"FieteSports_Bundle01\" unlocked=\"true\" /><bundle name=\"FieteSports_Bundle02\" unlocked=\"false\" /></settings></data>");
            teaser = UI.instance.moreAppsButton;
            Assert.True(MoreAppsTests.waitFor(() => teaser.isInit), "teaser not loaded");
        }
        finally { TeaserHost.stop(); }
        OpenIPAButton open = UI.instance.openIPAButton;
        press(open.gameObject);
        Assert.True(panel.gameObject.activeInHierarchy);
        Assert.False(open.gameObject.activeSelf);
        Assert.Equal("Bundle 2", panel.headline02.text);
        Assert.Equal("Unlock all games", panel.bottomLineFullVersion.text);
        Assert.Equal("Restore purchases", panel.restoreButton.label.text);
        // Prices show the placeholder; bundle 1, unlocked in the settings, is ticked and has no
        // purchase button, while bundle 2 still offers one.
        Assert.Equal("-,--", panel.priceBundle02.text);
        Assert.Equal("-,--", panel.priceFullVersion.text);
        Assert.True(panel.boughtCheckBundle01.activeSelf);
        Assert.False(panel.boughtCheckBundle02.activeSelf);
        Assert.False(panel.purchaseButton.gameObject.activeSelf);
        Assert.True(panel.purchaseButton2.gameObject.activeSelf);
        Assert.False(panel.fullversionHolder.activeSelf);

        press(panel.closeButton.gameObject);
        Assert.False(panel.gameObject.activeInHierarchy);
        Assert.False(panel.closeButton.gameObject.activeSelf);
        Assert.True(open.gameObject.activeInHierarchy);
        Assert.Equal(teaser.xPos, teaser.rectTrans.anchoredPosition.x);

        press(open.gameObject);
        Assert.True(panel.gameObject.activeInHierarchy);
        Host.pointerDown(panel.blend.gameObject); Host.step();
        Assert.False(panel.gameObject.activeInHierarchy);
        Assert.True(open.gameObject.activeInHierarchy);
    }

    [Fact]
    public void buyingGoesThroughTheParentalGateAndUnlocksOnlyWhenPaid()
    {
        World.startGame();
        World.openOverview();
        // A fixed seed, so the gate draws the same first task each run.
        Random.InitState(3);
        press(UI.instance.overviewIPAButton.gameObject);
        press(panel.purchaseButton.gameObject);
        Assert.True(gate.gameObject.activeInHierarchy);
        Assert.False(panel.content.activeSelf);

        string task = gate.taskLabel.text;
        int sum = taskSum();
        // Always a number other than the sum: sum + 1, or 37 when the sum is 38.
        enter(sum == 38 ? 37 : sum + 1);
        float shake = 0f;
        // Keeps the largest sideways offset of the task while waiting for the answer to reset to
        // "__"; a wrong answer must shake the task more than 30 units and draw a new one.
        Assert.True(World.runUntil(() => { shake = Mathf.Max(shake, Mathf.Abs(gate.taskHolder.transform.localPosition.x)); return gate.resultLabel.text == "__"; }, 3f));
        Assert.True(shake > 30f);
        Assert.NotEqual(task, gate.taskLabel.text);
        Assert.True(panel.gameObject.activeInHierarchy);

        // The right answer closes the panel, but with no paid purchase queued the store reports
        // failure and nothing is unlocked or saved.
        enter(taskSum());
        Host.run(0.5f);
        Assert.False(panel.gameObject.activeInHierarchy);
        Assert.Contains("*** OnPurchaseFailed ***", Host.log);
        Assert.False(BundleSettings.loadingIndicator);
        Assert.False(BundleSettings.unlockedBundle01);
        Assert.False(unlocked("Biathlon"));
        Assert.False(savedUnlocked("FieteSports_Bundle01"));

        StoreStandIn.payNextPurchase();
        buy(panel.purchaseButton);
        Assert.True(BundleSettings.unlockedBundle01);
        Assert.True(savedUnlocked("FieteSports_Bundle01"));
        Assert.All(bundle01, level => Assert.True(unlocked(level)));
        Assert.All(bundle02, level => Assert.False(unlocked(level)));
        Assert.False(BundleSettings.loadingIndicator);
        Assert.True(UI.instance.overviewIPAButton.gameObject.activeInHierarchy);

        World.startGame();
        World.openOverview();
        StoreStandIn.payNextPurchase();
        buy(panel.purchaseButtonFullVersion);
        Assert.True(BundleSettings.unlockedBundle01 && BundleSettings.unlockedBundle02);
        Assert.True(savedUnlocked("FieteSports_Bundle01") && savedUnlocked("FieteSports_Bundle02"));
        Assert.All(bundle01.Concat(bundle02), level => Assert.True(unlocked(level)));
        Assert.False(UI.instance.overviewIPAButton.gameObject.activeSelf);
        Assert.False(UI.instance.openIPAButton.gameObject.activeSelf);
    }

    [Fact]
    public void restoreIsLoggedAsUnsupportedHereAndUnlocksNothing()
    {
        World.startGame();
        Text debugLabel = null;
        // Builds a Text named DebugLabel; restore's failure message must appear in its text.
        Host.build(() => debugLabel = new GameObject("DebugLabel").AddComponent<Text>());
        press(UI.instance.openIPAButton.gameObject);
        press(panel.restoreButton.gameObject);
        Assert.Contains("RestorePurchases", Host.log);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform", debugLabel.text);
        Assert.False(BundleSettings.loadingIndicator);
        Assert.False(BundleSettings.unlockedBundle01 || BundleSettings.unlockedBundle02);
        Assert.False(savedUnlocked("FieteSports_Bundle01") || savedUnlocked("FieteSports_Bundle02"));
        Assert.True(panel.gameObject.activeInHierarchy);
    }

    [Fact]
    public void aBrokenBundleSettingsFileIsSeededAgainFromResources()
    {
        // Cut off mid-tag, the file cannot be parsed; afterwards it holds the default entry with
        // bundle 2 locked, and both bundles stay locked.
        startWith("<data><settings><bundle name=");
        Assert.Contains("<bundle name=\"FieteSports_Bundle02\" unlocked=\"false\" />", File.ReadAllText(settingsFile));
        Assert.False(BundleSettings.unlockedBundle01 || BundleSettings.unlockedBundle02);
    }
}
