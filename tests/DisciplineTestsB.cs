// Ski cross, snowboard cross, cross-country skiing and speed skating: start button → play → finish order →
// medal registered with Main → podium.
using System.Collections.Generic;
using System.Globalization;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class DisciplineTestsB
{
    /// <summary>
    /// Screen point for every tap and hold in these races. Cross-country shows that a tap at
    /// another point, (40, 740), gives no push.
    /// </summary>
    static readonly Vector3 screenMid = new Vector3(512, 384, 0);

    /// <summary>
    /// Makes a named child of parent through GameScene.make and sets its local position. z is
    /// always 0, and y is 0 unless given.
    /// </summary>
    static GameObject at(string name, Transform parent, float x, float y = 0)
    {
        GameObject go = GameScene.make(name, parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Press and release fall on separate frames with a Host.step after each, so per-frame input
    /// code sees the press and the release once each.
    /// </summary>
    static void tap(Vector3 pos) { Host.mouse(pos, true); Host.step(); Host.mouse(pos, false); Host.step(); }

    /// <summary>
    /// Text of the entry on Spine track 0, compared against expected animation names. It assumes
    /// something is playing on that track.
    /// </summary>
    static string anim(SkeletonAnimation a) { return a.state.GetCurrent(0).ToString(); }

    // ---- Ski cross / snowboard cross (AlpinCross)

    const int trackLayer = 8;

    /// <summary>
    /// Builds the race under gb.scene and links AlpinCross and GameBase both ways. Racer 0, Fiete,
    /// becomes the player; racers 1 and 2, Hein and Hinnerk, become rival1 and rival2.
    /// </summary>
    static AlpinCross crossScene(GameBase gb, AlpinCross.GameType type)
    {
        Transform s = gb.scene.transform;
        AlpinCross ac = GameScene.add<AlpinCross>("AlpinCross", s);
        ac.gameType = type; ac.gameBase = gb; ac.gameInterface = gb.gameInterface;
        gb.alpinCross = ac;
        gb.gameInterface.gameType = GameInterface.GameType.race;
        // A flat track whose top lies at y -0.5; the finish at x 100, the stopping point at x 110.
        GameObject track = at("Track", s, 100, -1);
        // The same layer is the only bit in each racer's layerMask and cameraLayerMask, so the
        // track is the only collider those masks include.
        track.layer = trackLayer;
        // Centred at x 100 and 400 wide, it spans x -100 to 300, under both the start at 0 and the
        // stopping point at 110.
        track.AddComponent<BoxCollider2D>().size = new Vector2(400, 1);
        Transform goal = at("Goal", s, 100).transform, final = at("FinalPosition", s, 110).transform, last = at("LastSlope", s, 95).transform;
        string[] names = { "Fiete", "Hein", "Hinnerk" };
        var racers = new AlpinCrossPlayer[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject go = at(names[i], s, 0);
            AlpinCrossPlayer p = racers[i] = go.AddComponent<AlpinCrossPlayer>();
            // Only index 0 is not a rival, so Fiete alone is steered by the test's input.
            p.playerName = names[i]; p.controller = ac; p.isRival = i > 0;
            p.anim = go.AddComponent<SkeletonAnimation>();
            p.body = go.AddComponent<Rigidbody2D>();
            go.AddComponent<BoxCollider2D>();
            // Bottom is 0.4 below the racer's centre. A racer at y 0 therefore has its bottom at
            // -0.4, just above the track top at -0.5.
            p.bottom = at("Bottom", go.transform, 0, -0.4f).transform;
            p.particleCoords = p.bottom;
            p.trail = go.AddComponent<TrailRenderer>();
            p.particle = GameScene.add<ParticleSystem>("Snow", go.transform);
            p.jumpParticle = GameScene.add<ParticleSystem>("JumpSnow", go.transform);
            p.deccelerateParticle = GameScene.add<ParticleSystem>("BrakeSnow", go.transform);
            p.goal = goal; p.finalPosition = final; p.lastSlope = last;
            // The figure is a scene-level object, not a child of the racer. The crash test reads
            // its rotation separately from the racer's transform.
            p.player = at(names[i] + "Figure", s, 0);
            // 1 << 8 is 256, a mask with the track layer alone.
            p.layerMask = p.cameraLayerMask = 1 << trackLayer;
        }
        ac.player = racers[0]; ac.rival1 = racers[1]; ac.rival2 = racers[2];
        return ac;
    }

    /// <summary>
    /// Tests move racers by setting world positions by hand and then stepping, rather than waiting
    /// for the bodies to travel.
    /// </summary>
    static void place(AlpinCrossPlayer p, float x, float y) { p.transform.position = new Vector3(x, y, 0); }

    /// <summary>Start button → countdown → Fiete's tap starts him, the rivals start on their own; the start
    /// push carries all three into the air and down onto the track, where they drive.</summary>
    static AlpinCross crossRun(string gameName, AlpinCross.GameType type)
    {
        AlpinCross ac = null;
        // ac is assigned inside the setup callback, so it is only non-null once standalone has run
        // it.
        GameBase gb = GameScene.standalone(gameName, g => ac = crossScene(g, type));
        GameScene.start(gb);
        Assert.True(World.runUntil(() => ac.player.state == AlpinCrossPlayer.State.ready, 5f), "no countdown end");
        // Until his tap, Fiete's body is Static, so nothing moves him during the countdown.
        Assert.Equal(RigidbodyType2D.Static, ac.player.body.bodyType);
        tap(screenMid);
        Assert.Equal(AlpinCrossPlayer.State.starting, ac.player.state);
        Assert.True(ac.player.body.velocity.x > 0 && ac.player.body.velocity.y > 0, "no start push");
        Assert.True(World.runUntil(() => ac.rival1.state == AlpinCrossPlayer.State.starting && ac.rival2.state == AlpinCrossPlayer.State.starting, 1f), "rivals did not start");
        AlpinCrossPlayer[] all = { ac.player, ac.rival1, ac.rival2 };
        // At (5, 2) each bottom is at 1.6, well above the track top, so the next frame must report
        // air.
        foreach (var p in all) place(p, 5, 2);
        Host.step();
        // At (10, 0) the bottom sits 0.1 over the track. After one frame, all three must have
        // switched to driving.
        foreach (var p in all) { Assert.Equal(AlpinCrossPlayer.DriveMode.air, p.driveMode); place(p, 10, 0); }
        Host.step();
        foreach (var p in all) Assert.Equal(AlpinCrossPlayer.State.driving, p.state);
        return ac;
    }

    /// <summary>Each racer carried past the finish in the given order, one frame apart.</summary>
    static void crossFinish(AlpinCross ac, params AlpinCrossPlayer[] order)
    {
        // One frame per racer lets the game register them in this order. x 101 is past the goal at
        // 100 but short of the final position at 110.
        foreach (var p in order) { place(p, 101, 0); Host.step(); }
        // Only Fiete's stop is awaited; the rivals' states are not checked.
        Assert.True(World.runUntil(() => ac.player.state == AlpinCrossPlayer.State.finish, 2f), "Fiete did not stop");
    }

    [Fact]
    public void skiCrossTapJumpsAndTheFinishOrderGivesTheMedal()
    {
        AlpinCross ac = crossRun("SkiCross", AlpinCross.GameType.skiing);
        // The vertical speed before the tap, so the jump is measured as a gain rather than an
        // absolute value.
        float vy = ac.player.body.velocity.y;
        tap(screenMid);
        Assert.Equal(AlpinCrossPlayer.State.jumping, ac.player.state);
        Assert.True(ac.player.body.velocity.y > vy, "tap gave no jump");
        // Lifted to y 3, Fiete is airborne for the next frame, which must pick the jump animation.
        place(ac.player, 20, 3); Host.step();
        Assert.Equal("ski_cross_05_jump", anim(ac.player.anim));
        // Putting him back on the track ends the jump and returns him to driving.
        place(ac.player, 30, 0); Host.step();
        Assert.Equal(AlpinCrossPlayer.State.driving, ac.player.state);
        // The order Fiete, Hinnerk, Hein gives Fiete first place, hence gold and the podium order
        // Fiete, Hinnerk, Hein.
        crossFinish(ac, ac.player, ac.rival2, ac.rival1);
        Assert.Equal("ski_cross_08_win", anim(ac.player.anim));
        GameScene.podiumShows(ac.gameBase, "SkiCross", "GoldMedal", "Fiete", "Hinnerk", "Hein");
    }

    [Fact]
    public void snowboardCrossHoldPressesTheBoardAndTheFinishOrderGivesTheMedal()
    {
        AlpinCross ac = crossRun("SnowboardCross", AlpinCross.GameType.snowboard);
        // The press is held over two frames before gravity is read, so the hold has been seen for
        // more than one frame.
        Host.mouse(screenMid, true); Host.step(); Host.step();
        Assert.Equal(ac.player.pressGravity, ac.player.body.gravityScale);
        Host.mouse(screenMid, false); Host.step();
        Assert.Equal(ac.player.releaseGravity, ac.player.body.gravityScale);
        // Hein, then Fiete, then Hinnerk puts Fiete second: "2." on his label, the lose animation
        // and silver.
        crossFinish(ac, ac.rival1, ac.player, ac.rival2);
        Assert.Equal("snowboard_07_lose", anim(ac.player.anim));
        Assert.Equal("2.", ac.gameBase.gameInterface.positionFieteLabel.text);
        GameScene.podiumShows(ac.gameBase, "SnowboardCross", "SilverMedal", "Hein", "Fiete", "Hinnerk");
    }

    /// <summary>An obstacle crashes the player (speed halved, thrown up, spun, back to driving once landed);
    /// a rival crashes when its draw is 0 and hops over otherwise; a racer past the finish is not hit.</summary>
    [Fact]
    public void crossObstaclesCrash()
    {
        AlpinCross ac = crossRun("SkiCross", AlpinCross.GameType.skiing);
        GameObject obstacle = at("Obstacle", ac.transform, 50);
        AlpinCrossObstacle ob = obstacle.AddComponent<AlpinCrossObstacle>();
        ob.particle = GameScene.add<ParticleSystem>("Dust", obstacle.transform);
        // The racer's own BoxCollider2D is what the obstacle receives as the collider entering its
        // trigger.
        Collider2D hit(AlpinCrossPlayer p) => p.GetComponent<Collider2D>();

        Vector2 v = ac.player.body.velocity;
        // Host.send calls the obstacle's handler directly, with no physics overlap needed.
        Host.send(obstacle, "OnTriggerEnter2D", hit(ac.player));
        Assert.Equal(AlpinCrossPlayer.State.crashing, ac.player.state);
        Assert.True(ob.particle.isPlaying);
        // The x speed must be half of the speed before the hit, to three decimals.
        Assert.Equal(v.x / 2, ac.player.body.velocity.x, 3);
        Assert.True(ac.player.body.velocity.y > 0, "not thrown up");
        Assert.Equal("ski_cross_05_jump_rudern", anim(ac.player.anim));
        place(ac.player, 52, 3);
        // spun accumulates the figure's rotation frame by frame, starting from its current angle.
        float spun = 0, last = ac.player.player.transform.eulerAngles.z;
        for (int i = 0; i < 40; i++)
        {
            Host.step();
            float z = ac.player.player.transform.eulerAngles.z;
            // Wraps each frame's change into [-180, 180). For example, from 10° to 350°: (340 +
            // 540) % 360 - 180 = -20, a small negative step rather than +340.
            spun += (z - last + 540f) % 360f - 180f; last = z;
        }
        // About two full turns in the negative direction (-720°), give or take about 70°.
        Assert.InRange(spun, -730f, -650f);
        place(ac.player, 55, 0); Host.step();
        Assert.Equal(AlpinCrossPlayer.State.driving, ac.player.state);

        // The rival's draw Random.Range(0, 3), read by replaying the same seed.
        int seed(bool zero) { for (int s = 1; ; s++) { Random.InitState(s); if ((Random.Range(0, 3) == 0) == zero) return s; } }
        // Searches seeds from 1 upward for the first one whose first draw is 0 (crash), or is not
        // 0 (hop, at 163). It then re-seeds so the obstacle's own draw repeats that value.
        Random.InitState(seed(true));
        Host.send(obstacle, "OnTriggerEnter2D", hit(ac.rival1));
        Assert.Equal(AlpinCrossPlayer.State.crashing, ac.rival1.state);
        // Hinnerk's velocity before his hit, so the hop can be checked as a gain on both axes.
        v = ac.rival2.body.velocity;
        Random.InitState(seed(false));
        Host.send(obstacle, "OnTriggerEnter2D", hit(ac.rival2));
        Assert.Equal(AlpinCrossPlayer.State.jumping, ac.rival2.state);
        Assert.True(ac.rival2.body.velocity.y > v.y && ac.rival2.body.velocity.x > v.x, "no hop");

        // At x 101, past the goal, Fiete enters deccelerate. A later obstacle hit must leave both
        // his state and his velocity exactly unchanged.
        place(ac.player, 101, 0); Host.step();
        Assert.Equal(AlpinCrossPlayer.State.deccelerate, ac.player.state);
        v = ac.player.body.velocity;
        Host.send(obstacle, "OnTriggerEnter2D", hit(ac.player));
        Assert.Equal(AlpinCrossPlayer.State.deccelerate, ac.player.state);
        Assert.Equal(v, ac.player.body.velocity);
    }

    // ---- Cross-country skiing

    [Fact]
    public void crossCountryTapsPushAndTheFinishOrderGivesTheMedal()
    {
        CrossCountrySkiing cc = null;
        GameBase gb = GameScene.standalone("CrossCountrySkiing", g =>
        {
            Transform s = g.scene.transform;
            g.gameInterface.gameType = GameInterface.GameType.race;
            GameScene.pistol(g);
            GameObject goal = at("Goal", s, 50);
            cc = at("Fiete", s, 0).AddComponent<CrossCountrySkiing>();
            cc.playerName = "Fiete"; cc.goal = goal; cc.gameBase = g; cc.gameInterface = g.gameInterface;
            cc.gameObject.AddComponent<Rigidbody2D>();
            cc.animFiete = cc.gameObject.AddComponent<SkeletonAnimation>();
            cc.particleFront = GameScene.add<ParticleSystem>("Front", cc.transform);
            cc.particleBack = GameScene.add<ParticleSystem>("Back", cc.transform);
            g.crossCountrySkiing = cc;
            // Builds one opponent on the shared goal. o.main points back at Fiete's
            // CrossCountrySkiing component.
            OpponentCrossCountrySkiing rival(string name, float y)
            {
                var o = at(name, s, 0, y).AddComponent<OpponentCrossCountrySkiing>();
                o.playerName = name; o.gameBase = g; o.main = cc; o.goal = goal.transform;
                o.gameObject.AddComponent<Rigidbody2D>();
                o.animOpponent = o.gameObject.AddComponent<SkeletonAnimation>();
                o.particleFront = GameScene.add<ParticleSystem>("Front", o.transform);
                o.particleBack = GameScene.add<ParticleSystem>("Back", o.transform);
                return o;
            }
            // Hein is at y 1 and Hinnerk at y -1; the finish step below keeps each racer's y and
            // moves only x.
            cc.Hein = rival("Hein", 1); cc.Hinnerk = rival("Hinnerk", -1);
        });
        Rigidbody2D body = cc.GetComponent<Rigidbody2D>();
        GameScene.start(gb);
        Assert.True(World.runUntil(() => gb.gameEnable, 5f), "the race did not start");
        Assert.Equal("cross_country_02_get_set", anim(cc.animFiete));
        tap(new Vector3(40, 740, 0));
        // The tap at (40, 740) must leave Fiete still: a speed of exactly 0.
        Assert.Equal(0f, body.velocity.x);
        tap(screenMid);
        float full = body.velocity.x;
        Assert.True(full > 0, "a tap did not push");
        // After half a second, a second tap adds 20–30% of the first push. For example, a first
        // push of 10 leaves 12 to 13.
        Host.run(0.5f);
        tap(screenMid);
        Assert.InRange(body.velocity.x - full, full * 0.2f, full * 0.3f);
        Assert.True(World.runUntil(() => cc.Hein.GetComponent<Rigidbody2D>().velocity.x > 0 && cc.Hinnerk.GetComponent<Rigidbody2D>().velocity.x > 0, 2f), "rivals did not push");

        // Racers are moved to x 51, past the goal at 50, one frame apart in the order Hinnerk,
        // Fiete, Hein. That order sets the lose and win animations and Fiete's "2.".
        foreach (Component racer in new Component[] { cc.Hinnerk, cc, cc.Hein }) { racer.transform.position = new Vector3(51, racer.transform.position.y, 0); Host.step(); }
        Assert.Equal("cross_country_03_lose", anim(cc.animFiete));
        Assert.Equal("cross_country_04_win", anim(cc.Hinnerk.animOpponent));
        Assert.Equal("2.", gb.gameInterface.positionFieteLabel.text);
        GameScene.podiumShows(gb, "CrossCountrySkiing", "SilverMedal", "Hinnerk", "Fiete", "Hein");
    }

    // ---- Speed skating

    [Fact]
    public void speedSkatingFastTapsWinTheRace()
    {
        Character fiete = null, hein = null, hinnerk = null;
        GameObject finish = null;
        GameBase gb = GameScene.standalone("SpeedSkating", g =>
        {
            g.gameInterface.gameType = GameInterface.GameType.race;
            GameScene.pistol(g);
            fiete = GameScene.character(g, "Fiete"); hein = GameScene.character(g, "Hein"); hinnerk = GameScene.character(g, "Hinnerk");
            finish = at("Finish", g.scene.transform, 60);
            finish.AddComponent<BoxCollider2D>().isTrigger = true;
        });
        // A culture whose decimal separator is a comma still shows the time as mm:ss:hh.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // German culture is set before the start, so the time label is produced while a comma is
        // the decimal separator. It is reset at 269, before the expected value is formatted.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        GameScene.start(gb);
        Assert.True(World.runUntil(() => gb.gameEnable, 5f), "the race did not start");
        // Race time is measured from the frame on which gameEnable was seen.
        float start = Time.time, fieteAt = 0;
        Assert.True(hein.currentMotorSpeed > 0 && hinnerk.currentMotorSpeed > 0);
        // Taps every 4 frames; the ice carries each skater as fast as its motor turns (1000 → 10 units/s).
        var order = new List<Character>();
        Character[] all = { fiete, hein, hinnerk };
        // The loop ends once all three have crossed, or after 1200 frames as a cap.
        for (int f = 0; order.Count < 3 && f < 1200; f++)
        {
            // A touch begins on frames 0, 4, 8, … and ends on the following frame; the other two
            // frames of each four carry no touch.
            if (f % 4 == 0) Host.touches(new Touch { phase = TouchPhase.Began, position = screenMid });
            else if (f % 4 == 1) Host.touches(new Touch { phase = TouchPhase.Ended, position = screenMid });
            Host.step();
            foreach (Character c in all)
            {
                if (order.Contains(c)) continue;
                // Motor speed is negative when moving forward, so it is negated. At 1500 the
                // skater moves 15 units a second, covering the 60 to the finish in 4 s.
                float speed = -c.wheelJoint.motor.motorSpeed / 100f;
                c.transform.position += new Vector3(speed * Time.deltaTime, 0, 0);
                // A skater is counted once on passing x 60. He then gets the finish trigger, and
                // Fiete's crossing time is stored.
                if (c.transform.position.x > 60) { order.Add(c); if (c == fiete) fieteAt = Time.time; Host.send(c.gameObject, "OnTriggerEnter2D", finish.GetComponent<Collider2D>()); }
            }
            // After 40 frames, that is ten taps, Fiete's motor must be turning at between 1450 and
            // 1600.
            if (f == 40) Assert.InRange(-fiete.wheelJoint.motor.motorSpeed, 1450f, 1600f);
        }
        Assert.Equal(3, order.Count);
        Assert.Equal(fiete, order[0]);
        CultureInfo.CurrentCulture = culture;
        // The label is read as minutes:seconds:hundredths.
        string[] shown = gb.gameInterface.resultFieteLabel.text.Split(':');
        // Turns "01:05:37" into 1·60 + 5 = 65 and then "65.37". This must equal the elapsed time
        // formatted to two decimals.
        Assert.Equal((fieteAt - start).ToString("F2"), (int.Parse(shown[0]) * 60 + int.Parse(shown[1])) + "." + shown[2]);
        // The rival whose motor drew the higher speed is expected second and the other third.
        string second = hein.currentMotorSpeed > hinnerk.currentMotorSpeed ? "Hein" : "Hinnerk";
        GameScene.podiumShows(gb, "SpeedSkating", "GoldMedal", "Fiete", second, second == "Hein" ? "Hinnerk" : "Hein");
    }
}
