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
        Assert.Equal("Ski Jumping", ContentData.getLabelText("title_Skijumping"));
    }
}
