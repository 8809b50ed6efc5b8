// Ski jumping, ski freestyle, figure skating and archery: start → play → result → medal registered with
// Main → podium; then the rules they rest on.
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DisciplineTestsA
{
    const int trackLayer = 8;

    static GameObject at(string name, Transform parent, float x, float y = 0)
    {
        GameObject go = GameScene.make(name, parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static ParticleSystem particle(string name, Transform parent) { return GameScene.add<ParticleSystem>(name, parent); }

    static void tap() { Host.mouse(new Vector3(500, 300, 0), true); Host.step(); Host.mouse(new Vector3(500, 300, 0), false); Host.step(); }

    /// <summary>Puts a body where physics would have carried it and lets the frames run.</summary>
    static void move(Component c, float x, float y, float seconds = 0.1f) { c.transform.position = new Vector3(x, y, 0); Host.run(seconds); }

    static string anim(SkeletonAnimation a) { return a.state.GetCurrent(0).ToString(); }

    /// <summary>A slope of the given kind whose top lies at y top, from x left to x right.</summary>
    static void slope(string name, Transform parent, float left, float right, float top, SkijumpingTrackType.TrackType kind)
    {
        GameObject go = at(name, parent, (left + right) / 2, top - 0.5f);
        go.layer = trackLayer;
        go.AddComponent<BoxCollider2D>().size = new Vector2(right - left, 1);
        go.AddComponent<SkijumpingTrackType>().trackType = kind;
    }

    /// <summary>The inrun (jump track, top y 10) ending at the jump-off x 0, the hill (top y 0) below, and Fiete's object on the inrun.</summary>
    static GameObject inrunAndHill(Transform s)
    {
        slope("Inrun", s, -40, 0, 10, SkijumpingTrackType.TrackType.jump);
        slope("Hill", s, 0, 400, 0, SkijumpingTrackType.TrackType.hill);
        return at("Fiete", s, -30, 10.5f);
    }

    // ---- Ski jumping: an inrun (jump track, top y 10) ending at the jump-off x 0, the hill (top y 0) below.

    static SkiJumpingPlayer jumper;
    static JumpOffPlatform platform;

    static void jumpScene(GameBase gb)
    {
        Transform s = gb.scene.transform;
        Skijumping sj = GameScene.add<Skijumping>("Skijumping", s);
        sj.gameBase = gb; sj.gameInterface = gb.gameInterface;
        gb.skijumping = sj;
        gb.gameInterface.gameType = GameInterface.GameType.skijumping;
        GameObject go = inrunAndHill(s);
        SkiJumpingPlayer p = jumper = sj.player = go.AddComponent<SkiJumpingPlayer>();
        p.playerName = "Fiete"; p.controller = sj;
        p.anim = go.AddComponent<SkeletonAnimation>();
        p.body = go.AddComponent<Rigidbody2D>();
        go.AddComponent<BoxCollider2D>();
        p.bottom = p.particleCoords = at("Bottom", go.transform, 0, -0.4f).transform;
        p.trail = go.AddComponent<TrailRenderer>();
        p.particle = particle("Snow", go.transform); p.jumpParticle = particle("JumpSnow", go.transform);
        p.deccelerateParticle = particle("BrakeSnow", go.transform); p.crashParticle = particle("Crash", go.transform);
        p.player = at("FieteFigure", s, -30, 10.5f);
        p.groundTrail01 = at("Trail1", go.transform, 0); p.groundTrail02 = at("Trail2", go.transform, 0);
        p.jumpOffPosition = at("JumpOff", s, 0, 10).transform;
        p.goal = at("Goal", s, 250).transform; p.finalPosition = at("FinalPosition", s, 260).transform;
        p.layerMask = p.cameraLayerMask = 1 << trackLayer;
        platform = GameScene.add<JumpOffPlatform>("JumpOffPlatform", s);
        platform.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        platform.startPosition = at("PlatformStart", s, -10, 10).transform;
        platform.particle = particle("Dust", platform.transform);
    }

    /// <summary>Start button → countdown → a tap starts the run → down the inrun onto the take-off (tapped
    /// there or not) → up in the air → down into the struggle zone (a tap there recovers) → landing at x.</summary>
    static GameBase jumpAndLand(int seed, bool tapOff, bool recover, float x)
    {
        GameBase gb = GameScene.standalone("Skijumping", jumpScene);
        Random.InitState(seed);
        GameScene.start(gb);
        SkiJumpingPlayer p = jumper;
        Collider2D coll = p.GetComponent<Collider2D>();
        Assert.True(World.runUntil(() => p.state == SkiJumpingPlayer.State.ready, 5f), "no start signal");
        Assert.True(gb.gameInterface.stopLight.green.activeSelf);
        tap();
        Assert.True(World.runUntil(() => p.state == SkiJumpingPlayer.State.driving, 1f));
        move(p, -5, 10.5f);
        Host.send(platform.gameObject, "OnTriggerEnter2D", coll);
        Assert.Equal(SkiJumpingPlayer.State.jumpingEnable, p.state);
        move(p, -1, 10.5f);
        if (tapOff) tap();
        Host.send(platform.gameObject, "OnTriggerExit2D", coll);
        Assert.Equal(tapOff ? SkiJumpingPlayer.State.jumping : SkiJumpingPlayer.State.falling, p.state);
        move(p, 20, 25, 0.5f);
        move(p, 40, 12);
        Assert.Equal(SkiJumpingPlayer.State.falling, p.state);
        if (recover) tap();
        move(p, x, 0.8f);
        Assert.Equal(SkiJumpingPlayer.State.landing, p.state);
        return gb;
    }

    [Fact]
    public void skiJumpIsRankedByDistanceOnThePodium()
    {
        // Seed 2: Hinnerk 170 m, Hein 149 m; Fiete lands a telemark 140 m past the jump-off: 160 m.
        GameBase gb = jumpAndLand(2, true, true, 140.5f);
        GameInterface gi = gb.gameInterface;
        Assert.Equal("170 m", gi.resultHinnerkLabel.text);
        Assert.Equal("149 m", gi.resultHeinLabel.text);
        move(jumper, 255, 0.8f, 0.5f);
        Assert.Equal(SkiJumpingPlayer.State.finish, jumper.state);
        Assert.Equal("160 m", gi.resultFieteLabel.text);
        Assert.Equal("2.", gi.positionFieteLabel.text);
        Assert.Equal("1.", gi.positionHinnerkLabel.text);
        GameScene.podiumShows(gb, "Skijumping", "SilverMedal", "Hinnerk", "Fiete", "Hein");
    }

    [Fact]
    public void skiJumpDistanceCountsFromTheJumpOffWithTelemarkBonusAndBadLandingPenalty()
    {
        // A tapped take-off recovered from the struggle lands a telemark: +20.
        GameBase gb = jumpAndLand(1, true, true, 60.5f);
        Assert.Equal("ski_jump_06_landing_telemark", anim(jumper.anim));
        Assert.Equal(80, gb.gameInterface.fieteDistance);
        // The struggle left alone lands badly: past 50 m it costs 20.
        gb = jumpAndLand(1, true, false, 60.5f);
        Assert.Equal("ski_jump_06_landing_bad", anim(jumper.anim));
        Assert.Equal(40, gb.gameInterface.fieteDistance);
        // An untapped take-off crashes, and no later tap saves it; up to 50 m a bad landing keeps its distance.
        gb = jumpAndLand(1, false, true, 50.9f);
        Assert.Equal("ski_jump_06_landing_bad", anim(jumper.anim));
        Assert.Equal(50, gb.gameInterface.fieteDistance);
    }

    // ---- Ski freestyle: the same inrun and hill; the floor (y 0) for the height meter.

    static FreestylePlayer skier;
    static FreestyleJumpOffPlatform ramp;

    static void freestyleScene(GameBase gb)
    {
        Transform s = gb.scene.transform;
        Freestyle fs = GameScene.add<Freestyle>("Freestyle", s);
        fs.gameBase = gb; fs.gameInterface = gb.gameInterface;
        gb.freestyle = fs;
        gb.gameInterface.gameType = GameInterface.GameType.points;
        GameObject go = inrunAndHill(s);
        FreestylePlayer p = skier = fs.player = go.AddComponent<FreestylePlayer>();
        p.playerName = "Fiete"; p.controller = fs;
        p.anim = go.AddComponent<SkeletonAnimation>();
        p.body = go.AddComponent<Rigidbody2D>();
        go.AddComponent<BoxCollider2D>();
        p.bottom = p.particleCoords = at("Bottom", go.transform, 0, -0.4f).transform;
        p.trail = go.AddComponent<TrailRenderer>();
        p.particle = particle("Snow", go.transform); p.jumpParticle = particle("JumpSnow", go.transform);
        p.deccelerateParticle = particle("BrakeSnow", go.transform);
        p.player = at("FieteFigure", s, -30, 10.5f);
        p.groundTrail01 = GameScene.add<TrailRenderer>("Trail1", go.transform).gameObject;
        p.groundTrail02 = GameScene.add<TrailRenderer>("Trail2", go.transform).gameObject;
        p.floor = at("Floor", s, 0).transform;
        p.goal = at("Goal", s, 250).transform; p.finalPosition = at("FinalPosition", s, 260).transform;
        p.layerMask = p.cameraLayerMask = 1 << trackLayer;
        ramp = GameScene.add<FreestyleJumpOffPlatform>("JumpOffPlatform", s);
        ramp.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        ramp.startPosition = at("PlatformStart", s, -10, 10).transform;
        ramp.particle = particle("Dust", ramp.transform);
    }

    static void swipe(float dx, float dy)
    {
        Host.mouse(new Vector3(500, 300, 0), true); Host.step();
        Host.mouse(new Vector3(500 + dx, 300 + dy, 0), false); Host.step();
    }

    /// <summary>Start button → countdown → a tap starts the run → onto the ramp → off it, tapped there or not.</summary>
    static GameBase takeOff(bool tapped)
    {
        GameBase gb = GameScene.standalone("SkiFreestyle", freestyleScene);
        GameScene.start(gb);
        FreestylePlayer p = skier;
        Collider2D coll = p.GetComponent<Collider2D>();
        Assert.True(World.runUntil(() => p.state == FreestylePlayer.State.ready, 5f), "no start signal");
        tap();
        Assert.True(World.runUntil(() => p.state == FreestylePlayer.State.driving, 1f));
        move(p, -5, 10.5f);
        Host.send(ramp.gameObject, "OnTriggerEnter2D", coll);
        if (tapped) tap();
        Host.send(ramp.gameObject, "OnTriggerExit2D", coll);
        Assert.Equal(FreestylePlayer.State.jumping, p.state);
        return gb;
    }

    [Fact]
    public void freestyleTricksFromTapAndSwipesGiveTheMedal()
    {
        GameBase gb = takeOff(true);
        FreestylePlayer p = skier;
        Assert.Equal("ski_freestyle_07_jump_roll_backwards", anim(p.anim));
        // The tapped take-off is a roll: 2 tricks. High above the hill, swipes during the idle flight
        // are tricks; one during a running trick, or a short drag, is none.
        move(p, 20, 61, 0.3f);
        Assert.Equal("20 m", gb.gameInterface.meterStatusLabel.text);
        swipe(-100, 0);
        Assert.Equal(2, p.trickCounter);
        Host.run(1f);
        swipe(-100, 10);
        Assert.Equal("ski_freestyle_07_jump_roll_backwards", anim(p.anim));
        swipe(100, 0);
        Assert.Equal(3, p.trickCounter);
        Host.run(0.7f);
        swipe(30, 20);
        swipe(0, 100);
        Host.run(0.5f);
        swipe(0, -100);
        Host.run(1.1f);
        swipe(80, -50);
        Assert.Equal("ski_freestyle_07_jump_slato", anim(p.anim));
        Host.run(1.1f);
        Assert.Equal(6, p.trickCounter);
        move(p, 120, 30);
        Assert.Equal(FreestylePlayer.State.startLanding, p.state);
        move(p, 130, 0.8f);
        Assert.Equal(FreestylePlayer.State.landing, p.state);
        Assert.InRange(gb.gameInterface.meterStatus.anchoredPosition.y, 0f, 140f); // the meter slides up from where it is
        move(p, 255, 0.8f, 0.5f);
        Assert.Equal(FreestylePlayer.State.finish, p.state);
        int shown = int.Parse(gb.gameInterface.resultPanels[0].label.text);
        Assert.InRange(shown, 4, 6);
        GameScene.podiumShows(gb, "SkiFreestyle", "SilverMedal", "Hein", "Fiete", "Hinnerk");
        // On a short flight, low over the hill, a swipe in the first second after the take-off counts.
        takeOff(false);
        move(skier, 5, 8, 0.2f);
        swipe(100, 0);
        Assert.Equal(1, skier.trickCounter);
    }

    // ---- Figure skating: two forms of three segments each; the tracker follows the finger.

    static PointBehaviour tracker;

    static void skatingScene(GameBase gb)
    {
        Transform s = gb.scene.transform;
        gb.gameInterface.gameType = GameInterface.GameType.points;
        PointBehaviour pb = tracker = gb.figureSkating = GameScene.add<PointBehaviour>("Point", s);
        pb.gameBase = gb;
        pb.coll = pb.gameObject.AddComponent<CircleCollider2D>();
        pb.startTimeText = GameScene.add<Text>("StartTime", s);
        pb.totalTimeText = GameScene.add<Text>("TotalTime", s);
        FigureSkatingPlayer sk = pb.player = GameScene.add<FigureSkatingPlayer>("Skater", s);
        sk.pointBehaviour = pb;
        sk.skeletonAnimation = sk.gameObject.AddComponent<SkeletonAnimation>();
        sk.particle = particle("Ice", sk.transform);
        sk.photoFlashes = new List<ParticleSystem> { particle("Flash", s) };
        pb.allForms = new List<FigureSkating_Form>();
        for (int f = 0; f < 2; f++)
        {
            FigureSkating_Form form = GameScene.add<FigureSkating_Form>("Form" + f, s);
            FigureSkating_LineSegment next = null;
            for (int i = 2; i >= 0; i--)
            {
                GameObject g = at("Segment" + i, form.transform, i * 2 - 2, f * 2);
                g.AddComponent<SpriteRenderer>();
                g.AddComponent<BoxCollider2D>().isTrigger = true;
                FigureSkating_LineSegment seg = g.AddComponent<FigureSkating_LineSegment>();
                seg.form = form; seg.nextSegment = next; seg.isEndSegment = next == null; seg.isStartSegment = i == 0;
                next = seg;
            }
            form.startPoint = next;
            form.gameObject.SetActive(false);
            pb.allForms.Add(form);
        }
    }

    static FigureSkating_Form shownForm()
    {
        Assert.True(World.runUntil(() => tracker.allForms.Exists(f => f.gameObject.activeSelf), 3f), "no form shown");
        return tracker.allForms.Find(f => f.gameObject.activeSelf);
    }

    /// <summary>The finger held on a segment; physics reports the tracker entering it (and leaving the last).</summary>
    static void touch(Component seg, Component left = null)
    {
        Host.mouse(Camera.main.WorldToScreenPoint(seg.transform.position), true);
        Host.step();
        Host.send(tracker.gameObject, "OnTriggerEnter2D", seg.GetComponent<Collider2D>());
        if (left != null) Host.send(tracker.gameObject, "OnTriggerExit2D", left.GetComponent<Collider2D>());
        Assert.Equal(seg.transform.position, tracker.transform.position);
    }

    static void drawForm()
    {
        FigureSkating_Form form = shownForm();
        FigureSkating_LineSegment last = null;
        for (var seg = form.startPoint; seg != null; last = seg, seg = seg.nextSegment) touch(seg, last);
        Host.mouse(Input.mousePosition, false);
        Assert.True(World.runUntil(() => !form.gameObject.activeSelf, 1f), "form not finished");
        Assert.Equal(form.name == "Form0" ? "figure_skate_02_jump_spin" : "figure_skate_02_one_leg_jump", anim(tracker.player.skeletonAnimation));
    }

    [Fact]
    public void figureSkatingCountsTheFormsDrawnIn30Seconds()
    {
        GameBase gb = GameScene.standalone("FigureSkating", skatingScene);
        GameScene.start(gb);
        FigureSkating_Form form = shownForm();
        float started = Time.time;
        // Leaving the segment being traced restarts the form: its colour resets, later segments don't count.
        FigureSkating_LineSegment first = form.startPoint;
        touch(first);
        Host.run(0.3f);
        Assert.NotEqual(new Color(1, 1, 1, 1), first.GetComponent<SpriteRenderer>().color);
        Host.send(tracker.gameObject, "OnTriggerExit2D", first.GetComponent<Collider2D>());
        Assert.Equal(new Color(1, 1, 1, 1), first.GetComponent<SpriteRenderer>().color);
        touch(first.nextSegment);
        touch(first.nextSegment.nextSegment);
        Host.run(0.5f);
        Assert.True(form.gameObject.activeSelf);
        for (int i = 0; i < 4; i++) drawForm();
        float lowest = 0f; // the remaining-time panel slides down from where it is, not from its x
        Assert.True(World.runUntil(() => { lowest = Mathf.Min(lowest, gb.gameInterface.remainingTimePanel.anchoredPosition.y); return GameScene.medal("FigureSkating") != null; }, 30f), "no result");
        Assert.True(lowest >= -140f, "remaining time panel jumped to " + lowest);
        Assert.InRange(Time.time - started, 29.9f, 30.1f);
        Assert.InRange(int.Parse(gb.gameInterface.resultPanels[0].label.text), 4, 6);
        GameScene.podiumShows(gb, "FigureSkating", "SilverMedal", "Hein", "Fiete", "Hinnerk");
    }

    // ---- Archery: it starts itself (no start button); the touch area is also the ground arrows miss onto.

    static Archery archery;

    static void archeryScene(GameBase gb)
    {
        Transform s = gb.transform;
        Archery a = archery = GameScene.add<Archery>("Archery", s);
        a.gameBase = gb;
        a.gameObject.AddComponent<BoxCollider2D>();
        a.indicator = GameScene.add<ArcheryIndicator>("Indicator", at("Canvas", s, 3).transform);
        a.indicator.arrow = GameScene.add<Image>("Arrow", a.indicator.transform);
        a.indicator.line = GameScene.add<Image>("Line", a.indicator.transform);
        a.shotHolder = at("ShotHolder", s, -6).transform;
        a.signFiete = at("SignFiete", s, 0); a.signHein = at("SignHein", s, 0); a.signHinnerk = at("SignHinnerk", s, 0);
        a.labelFiete = GameScene.add<Text>("LabelFiete", s); a.labelHein = GameScene.add<Text>("LabelHein", s); a.labelHinnerk = GameScene.add<Text>("LabelHinnerk", s);
        FieteArchery f = a.fiete = GameScene.add<FieteArchery>("FieteArcher", s);
        f.skeletonAnimation = f.gameObject.AddComponent<SkeletonAnimation>();
        f.body = GameScene.add<SkeletonAnimation>("FieteBody", s);
        f.legs = GameScene.add<SkeletonAnimation>("FieteLegs", s);
        f.bodyTransform = f.body.transform;
        f.hip = at("Hip", s, -6, 1).transform; f.idleHip = at("IdleHip", s, -6, 0.5f).transform;
        a.shots = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            ArcheryArrow arrow = GameScene.add<ArcheryArrow>("Arrow" + i, s);
            arrow.archery = a;
            arrow.body = arrow.gameObject.AddComponent<Rigidbody2D>();
            arrow.renderer = arrow.gameObject.AddComponent<SpriteRenderer>();
            arrow.coll = arrow.gameObject.AddComponent<BoxCollider2D>();
            arrow.shadow = at("Shadow" + i, s, -6, -2).transform;
            arrow.target = at("Nock" + i, s, -5.5f, 1).transform;
            a.shots.Add(arrow.gameObject);
        }
        Transform target = at("Target", s, 10, 1).transform;
        for (int r = 1; r <= 5; r++) GameScene.add<CircleCollider2D>("0" + r, target).radius = 1.2f - r * 0.2f;
    }

    /// <summary>Press on the touch area, pull back and down, release: the arrow flies to the ring (null: it
    /// falls onto the ground); the next arrow is ready a second later.</summary>
    static void shoot(string ring)
    {
        ArcheryArrow arrow = archery.shots.Find(s => !s.activeSelf).GetComponent<ArcheryArrow>();
        Host.mouse(new Vector3(600, 400, 0));
        Host.pointerDown(archery.gameObject);
        Host.step();
        Host.mouse(new Vector3(400, 350, 0));
        Host.step();
        Assert.True(archery.indicator.gameObject.activeSelf);
        Host.pointerUp(archery.gameObject);
        Assert.True(arrow.gameObject.activeSelf);
        Assert.True(arrow.body.velocity.x > 0);
        Host.step();
        if (ring == null) Host.send(archery.gameObject, "OnCollisionEnter2D", new Collision2D(arrow.coll));
        else
        {
            Transform t = GameObject.Find("Game/Target/" + ring).transform;
            arrow.transform.position = t.position;
            Host.send(arrow.gameObject, "OnTriggerEnter2D", t.GetComponent<Collider2D>());
        }
        Host.run(1.1f);
    }

    static GameBase archeryRound(int seed, string hein, string hinnerk, params string[] rings)
    {
        Random.InitState(seed);
        GameBase gb = GameScene.standalone("Archery", archeryScene);
        Assert.Equal(hein, archery.labelHein.text);
        Assert.Equal(hinnerk, archery.labelHinnerk.text);
        Assert.False(archery.signFiete.activeSelf);
        foreach (string r in rings) shoot(r);
        return gb;
    }

    [Fact]
    public void archeryThreeArrowsAgainstTheRivals()
    {
        // Seed 4: Hein 20, Hinnerk 16. Rings 04, 05 and 02: 20, a tie with Hein, which Fiete wins.
        GameBase gb = archeryRound(4, "20", "16", "04", "05", "02");
        Assert.Equal("20", archery.labelFiete.text);
        Assert.True(archery.signFiete.activeSelf);
        // On a canvas at world x 3 the arrow (start local x 0) still sits at the line's end.
        Assert.Equal(50 + archery.indicator.line.rectTransform.sizeDelta.x, archery.indicator.arrow.transform.localPosition.x, 3);
        GameScene.podiumShows(gb, "Archery", "GoldMedal", "Fiete", "Hein", "Hinnerk");
    }

    [Fact]
    public void archeryRingsScoreOneTwoFourEightTenAndAMissNothing()
    {
        // Seed 9: Hein 10, Hinnerk 9; rings 01 and 03 and a miss make 1, 5, 5 (02, 04 and 05 make the 20 above).
        archeryRound(9, "10", "9", "01");
        Assert.Equal("1", archery.labelFiete.text);
        shoot("03");
        Assert.Equal("5", archery.labelFiete.text);
        shoot(null);
        Assert.Equal("5", archery.labelFiete.text);
    }
}
