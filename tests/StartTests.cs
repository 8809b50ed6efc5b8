using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void startUpReachesTheStartPageWithBothBundlesLocked()
    {
        World.startGame();
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "bundleSettings.xml")));
        Assert.False(BundleSettings.unlockedBundle01 || BundleSettings.unlockedBundle02);
        Assert.True(Main.instance.loopSound.sound.isPlaying);
        Assert.True(GameObject.Find("Startpage").GetComponent<Startpage>().isEnable);
        // The progress bar ran the Framework load to its callback (Main.init), which labelled the shop.
        Assert.Equal("More games", UI.instance.openIPAButton.label.text);
        Assert.Equal("Buy", UI.instance.bundlePreviewPanel.purchaseButton.label.text);
        Assert.NotEqual(0f, Progressbar.instance.transform.position.x);
        // The first screen is the start page: Back there quits.
        Host.key(KeyCode.Escape); Host.step();
        Assert.True(Host.quit);
    }
}
