/*
 * Checks the "more apps" teaser on the start page and the page its tap opens, with every HTTP
 * request sent through TeaserHost. A module initializer picks one port and points http_proxy at
 * it, so each test turns the host on or off with TeaserHost.start(port) and stop. waitFor steps
 * frames against the real clock, because downloads progress outside the simulated frame loop. The
 * tests check the teaser's label, its slide position, the progress bar shown while the page opens,
 * and the URLs the host records as opened.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Job 12: the "more apps" teaser and page, served by the teaser host stand-in (stubs/TeaserHost).</summary>
public class MoreAppsTests
{
    internal static int port;

    // Before any WWW of this process: every HTTP request goes through the teaser host's loopback port.
    [ModuleInitializer]
    internal static void proxyToTeaserHost()
    {
        // Starting yields a port, and stopping at once leaves the host down until a test starts it
        // on that same port.
        port = TeaserHost.start();
        TeaserHost.stop();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
        // An empty no_proxy exempts no host, so loopback requests go through the proxy as well.
        Environment.SetEnvironmentVariable("no_proxy", "");
    }

    /// <summary>Frames until done, paced in real time: the downloads run off the frame loop.</summary>
    internal static bool waitFor(Func<bool> done, int ms = 5000)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done())
        {
            // Fails once ms real milliseconds have passed, 5000 by default.
            if (clock.ElapsedMilliseconds > ms) return false;
            Host.step();
            // Sleeping 5 ms between frames gives the downloads real time to progress.
            Thread.Sleep(5);
        }
        return true;
    }

    static MoreAppsButton teaser { get { return UI.instance.moreAppsButton; } }
    static float x { get { return teaser.rectTrans.anchoredPosition.x; } }
    static bool frameworkShown { get { return GameObject.Find("Framework") != null; } }
    static bool barShown { get { return Progressbar.instance.transform.position.x == 0f; } }

    static void overviewAndBack()
    {
        World.openOverview();
        // While the overview is shown the teaser waits outside, at outXPos.
        Assert.Equal(teaser.outXPos, x);
        Host.key(KeyCode.Escape);
        Assert.True(World.runUntil(() => Program.screen() == "start page"), "start page not reached");
    }

    static void tapTeaser()
    {
        Host.tap(teaser.gameObject);
        // A tap slides the teaser out at once, before the page opens.
        Assert.Equal(teaser.outXPos, x);
        Assert.True(World.runUntil(() => barShown && !frameworkShown, 2f), "progress bar not shown");
        Assert.Equal("startpage", Progressbar.instance.label.text);
    }

    [Fact]
    public void teaserSlidesInAndItsTapOpensTheMoreAppsPage()
    {
        TeaserHost.start(port);
        // A German system language gives the German label; finally resets it to English for later
        // tests.
        Application.systemLanguage = SystemLanguage.German;
        try
        {
            World.startGame();
            Assert.True(waitFor(() => teaser.isInit), "teaser not loaded");
            Assert.Equal("Mehr Apps", teaser.label.text);
            Color c = teaser.label.color;
            Assert.Equal(new[] { 0x2a / 255f, 0x7f / 255f, 0xc1 / 255f, 1f }, new[] { c.r, c.g, c.b, c.a });
            overviewAndBack();
            Assert.Equal(teaser.xPos, x);

            tapTeaser();
            Assert.True(waitFor(() => Host.openedUrls.Count > 0), "page not opened");
            Assert.Equal(new[] { FirstScene.moreAppsPage }, Host.openedUrls);
            Assert.True(frameworkShown && !barShown);
            Assert.Equal("start page", Program.screen());
            Assert.Equal(teaser.xPos, x);
        }
        finally
        {
            TeaserHost.stop();
            Application.systemLanguage = SystemLanguage.English;
        }
    }

    [Fact]
    public void teaserHiddenWhileTheHostIsDownAndAFailedPageLoadReturnsToTheStartPage()
    {
        try
        {
            World.startGame();
            // With the host down, the first download has to end before the hidden state is
            // checked.
            Assert.True(waitFor(() => !Host.busy(teaser)), "the download at the start did not end");
            Assert.False(teaser.isInit);
            Assert.Equal(teaser.outXPos, x);
            // A null label counts as empty text.
            Assert.Equal("", teaser.label.text ?? "");

            // Asked to show before its data came, the teaser loads again and slides in once the image is there.
            TeaserHost.start(port);
            overviewAndBack();
            Assert.True(waitFor(() => x == teaser.xPos), "teaser not shown");
            Assert.Equal("More apps", teaser.label.text);

            TeaserHost.stop();
            tapTeaser();
            Assert.True(waitFor(() => frameworkShown && !barShown), "framework not back");
            Assert.Equal("start page", Program.screen());
            // With the host stopped, the page load fails, no URL is opened and the start page
            // comes back.
            Assert.Empty(Host.openedUrls);
            Assert.Equal(teaser.xPos, x);
        }
        finally { TeaserHost.stop(); }
    }
}
