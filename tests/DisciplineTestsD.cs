// Luge, slalom and super G: start → play → time against the rivals → medal registered with Main →
// podium; then the penalty seconds of the three.
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class DisciplineTestsD
{
    /// <summary>
    /// Screen point used for every tap and press; all drag offsets below are measured from it.
    /// </summary>
    static readonly Vector3 mid = new Vector3(512, 384, 0);

    /// <summary>
    /// Each helper sets the mouse state and then advances exactly one frame, so a tap spans two
    /// frames: one with the button down and one with it up.
    /// </summary>
    static void press(Vector3 p) { Host.mouse(p, true); Host.step(); }
    static void release(Vector3 p) { Host.mouse(p, false); Host.step(); }
    static void tap(Vector3 p) { press(p); release(p); }

    /// <summary>
    /// Sets the local position, not the world position, so the slalom colliders created under the
    /// scene sit at these coordinates relative to the scene transform.
    /// </summary>
    static T add<T>(string name, Transform parent, float x = 0, float y = 0, float z = 0) where T : Component
    {
        T c = GameScene.add<T>(name, parent);
        c.transform.localPosition = new Vector3(x, y, z);
        return c;
    }

    /// <summary>Penalty seconds in the running stopwatch: its time less the time since the start.</summary>
    static float penalty(GameInterface gi) { return Mathf.Round(gi.fieteTime - (Time.time - gi.startTime)); }

    /// <summary>
    /// On equal rival times, faster returns Hinnerk and slower returns Hein, so the two never name
    /// the same rival and the expected podium order stays complete.
    /// </summary>
    static string faster(GameInterface gi) { return gi.heinTime < gi.hinnerkTime ? "Hein" : "Hinnerk"; }
    static string slower(GameInterface gi) { return gi.heinTime < gi.hinnerkTime ? "Hinnerk" : "Hein"; }

    // ---- Luge: a straight 200-unit track, banks touched by the sled's body.

    static Luge lugeScene(GameBase gb)
    {
        gb.gameInterface.gameType = GameInterface.GameType.luge;
        // The sled, path and banks all hang under a transform named Track, which lets bank() find
        // each bank as "Track/<state>".
        Transform track = GameScene.make("Track", gb.scene.transform).transform;
        Luge l = gb.luge = add<Luge>("Luge", track);
        l.gameBase = gb; l.gameInterface = gb.gameInterface; l.inputCamera = Camera.main;
        l.anim = l.gameObject.AddComponent<SkeletonAnimation>();
        l.body = add<Rigidbody2D>("Body", l.transform);
        l.body.gameObject.AddComponent<BoxCollider2D>();
        l.body.gameObject.AddComponent<LugeBody>().luge = l;
        l.assetsHolder = GameScene.make("Assets", l.body.transform).transform;
        // All four corner transforms point at the body itself.
        l.backLeft = l.backRight = l.frontLeft = l.frontRight = l.body.transform;
        l.driveLeft = add<ParticleSystem>("DriveLeft", l.body.transform); l.driveRight = add<ParticleSystem>("DriveRight", l.body.transform);
        l.brakeLeft = add<ParticleSystem>("BrakeLeft", l.body.transform); l.brakeRight = add<ParticleSystem>("BrakeRight", l.body.transform);
        l.particleLeft = add<ParticleSystem>("IceLeft", l.body.transform); l.particleRight = add<ParticleSystem>("IceRight", l.body.transform);
        l.startPaticle = GameScene.make("StartCloud", track);
        l.startPaticle.SetActive(false);
        l.ltPath = add<LeanTweenPath>("Path", track);
        // The path points lie on the x axis and end at x 200, so a sled that has left the start
        // shows a positive x.
        l.ltPath.vec3 = new[] { new Vector3(0, 0, 0), new Vector3(150, 0, 0), new Vector3(50, 0, 0), new Vector3(200, 0, 0) };
        // Creates one bank for every State value, named after that value, so bank() can look up
        // any state, including start, finish, left and right.
        foreach (LugeBank.State s in Enum.GetValues(typeof(LugeBank.State)))
        {
            LugeBank b = add<LugeBank>(s.ToString(), track);
            b.state = s;
            b.gameObject.AddComponent<BoxCollider2D>();
        }
        return l;
    }

    /// <summary>
    /// Sends the message to the sled's body with the bank's collider as its argument, then runs one
    /// frame. Passing "OnTriggerExit2D" ends a contact.
    /// </summary>
    static void bank(Luge l, LugeBank.State s, string message = "OnTriggerEnter2D")
    {
        Host.send(l.body.gameObject, message, GameObject.Find("Track/" + s).GetComponent<BoxCollider2D>());
        Host.step();
    }

    /// <summary>Start button → countdown → four start taps (each takes 10 off the sled's speed divisor) →
    /// the start line: driving.</summary>
    static Luge lugeRun()
    {
        Luge l = null;
        GameBase gb = GameScene.standalone("Luge", g => l = lugeScene(g));
        GameScene.start(gb);
        // Waits up to 5 seconds for the countdown to reach the accelerate state.
        Assert.True(World.runUntil(() => l.state == Luge.State.accelerate, 5f), "no start signal");
        for (int i = 0; i < 4; i++) tap(mid);
        // With 10 taken off per tap, the expected 60 after four taps implies the divisor stood at
        // 100 before them.
        Assert.Equal(60f, l.speedDiv);
        Assert.Equal("02_start", l.anim.state.GetCurrent(0).ToString());
        Assert.True(l.transform.position.x > 0, "the sled did not leave");
        // Touching the start bank is what switches the sled to driving.
        bank(l, LugeBank.State.start);
        Assert.Equal(Luge.State.driving, l.state);
        return l;
    }

    [Fact]
    public void lugeStartTapsSteeringAndTheFinishTimeRankAgainstTheRivals()
    {
        Luge l = lugeRun();
        GameInterface gi = l.gameInterface;
        // Half a second of driving must bring speedDiv below the 60 left by the start taps.
        Host.run(0.5f);
        Assert.True(l.speedDiv < 60f, "no speed-up while driving");
        press(mid);
        // The second mouse call keeps the button held while moving 100 pixels down. The half
        // second of running must then push the body below local y -0.5.
        Host.mouse(mid + new Vector3(0, -100, 0), true); Host.run(0.5f);
        Assert.True(l.body.transform.localPosition.y < -0.5f, "no steering to the right");
        // After release, 1.2 seconds must return the body to y 0 within three decimals.
        release(mid); Host.run(1.2f);
        Assert.Equal(0f, l.body.transform.localPosition.y, 3);

        // Crossing the finish line between the rivals' times: silver.
        float target = (gi.heinTime + gi.hinnerkTime) / 2;
        Assert.True(World.runUntil(() => gi.fieteTime >= target, 25f), "stopwatch not running");
        // Recorded before the finish bank so the last assertion can check that the stopwatch froze
        // at the crossing.
        float atFinish = gi.fieteTime;
        bank(l, LugeBank.State.finish);
        Assert.Equal(Luge.State.deccelerate, l.state);
        // Expected podium order: faster rival, Fiete, slower rival.
        GameScene.podiumShows(l.gameBase, "Luge", "SilverMedal", faster(gi), "Fiete", slower(gi));
        Assert.True(l.finished);
        Assert.Equal(atFinish, gi.fieteTime);
    }

    // ---- Slalom: a straight way down; gate poles and the error area below them, the finish line further down.

    static SkiSlalom slalomScene(GameBase gb, float gateX, float finishY)
    {
        gb.gameInterface.gameType = GameInterface.GameType.slalom;
        Transform s = gb.scene.transform;
        SkiSlalom ss = gb.skiSlalom = add<SkiSlalom>("SkiSlalom", s);
        ss.gameBase = gb; ss.gameInterface = gb.gameInterface;
        // The skier's Start (state waiting) must run before prepare, or no tap starts him: he is not under Scene.
        SkiSlalomPlayer p = ss.player = add<SkiSlalomPlayer>("Player", gb.transform);
        p.controller = ss;
        p.triggerBody = p.gameObject.AddComponent<Rigidbody2D>();
        p.gameObject.AddComponent<BoxCollider2D>();
        p.skeletonAnimation = p.gameObject.AddComponent<SkeletonAnimation>();
        p.trail = p.gameObject.AddComponent<TrailRenderer>();
        p.behindParticle = add<ParticleSystem>("Behind", p.transform);
        p.leftParticle = add<ParticleSystem>("Left", p.transform); p.rightParticle = add<ParticleSystem>("Right", p.transform);
        p.leftArrow = GameScene.make("LeftArrow", p.transform); p.rightArrow = GameScene.make("RightArrow", p.transform);
        // The gate is 3 wide and centred on gateX at y -10. The 40-wide error strip lies just
        // below it at -10.5. With gateX 5 the gate spans x 3.5 to 6.5, so a skier going straight
        // down at x 0 misses it and crosses only the error strip.
        SkiSlalomGate gate = add<SkiSlalomGate>("Gate", s, gateX, -10);
        gate.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(3, 1);
        BoxCollider2D error = add<BoxCollider2D>("GateError", s, 0, -10.5f);
        error.size = new Vector2(40, 1);
        error.gameObject.AddComponent<SkiSlalomGateError>();
        // The gate is given its error collider.
        gate.errorCollider = error;
        // The finish line is 40 wide and sits at finishY.
        add<BoxCollider2D>("Finish", s, 0, finishY).size = new Vector2(40, 1);
        return ss;
    }

    /// <summary>Carries the skier at its body's velocity, frame by frame, and sends the trigger messages of
    /// the areas it runs into (to the area and to the skier).</summary>
    static bool slide(SkiSlalomPlayer p, Func<bool> until, float seconds)
    {
        BoxCollider2D me = p.GetComponent<BoxCollider2D>();
        // The loop steps 1/60 s until `seconds` run out or `until` holds. The check comes before
        // each frame, so a condition already true at entry runs no frame.
        for (float t = 0; t < seconds && !until(); t += 1f / 60f)
        {
            Host.step();
            Vector3 a = p.triggerBody.transform.position;
            Vector2 v = p.triggerBody.velocity;
            // b is where the body will be one frame later: its position plus velocity divided by
            // 60. The body is moved there by hand.
            Vector3 b = new Vector3(a.x + v.x / 60f, a.y + v.y / 60f, 0);
            p.triggerBody.transform.position = b;
            foreach (BoxCollider2D c in Host.all<BoxCollider2D>())
            {
                Vector3 q = c.transform.position;
                // A collider counts only if this frame moved the skier from above its y to at or
                // below it, with its centre within half its width of the new x. For example, a
                // move from y -9.98 to -10.02 at x 0 past the 3-wide gate at x 0 gives |0-0| ≤
                // 1.5, so the gate is hit. Upward crossings, the skier's own collider and disabled
                // colliders are skipped.
                if (c == me || !c.enabled || a.y <= q.y || b.y > q.y || Mathf.Abs(b.x - q.x) > c.size.x / 2) continue;
                // Both the area and the skier receive the message, each given the other's
                // collider.
                Host.send(c.gameObject, "OnTriggerEnter2D", me);
                Host.send(p.gameObject, "OnTriggerEnter2D", c);
            }
        }
        // Returns the final check, so a caller's Assert fails when the time runs out first.
        return until();
    }

    /// <summary>Start button → countdown → a tap starts the skier.</summary>
    static SkiSlalom slalomRun(float gateX, float finishY)
    {
        SkiSlalom ss = null;
        GameBase gb = GameScene.standalone("SkiSlalom", g => ss = slalomScene(g, gateX, finishY));
        GameScene.start(gb);
        Assert.True(World.runUntil(() => ss.gameStarted, 5f), "no countdown end");
        // A single tap after the countdown must put the skier in the start state.
        tap(mid);
        Assert.Equal(SkiSlalomPlayer.State.start, ss.player.state);
        return ss;
    }

    [Fact]
    public void slalomThroughAGateToTheFinishRanksTheTimeAgainstTheRivals()
    {
        SkiSlalom ss = slalomRun(0, -800);
        GameInterface gi = ss.gameInterface;
        SkiSlalomPlayer p = ss.player;
        // The start animation plays; a hard drag left stops at 80 degrees (280), as the right one at 80; a drag back straightens.
        slide(p, () => false, 0.5f);
        Assert.True(p.skeletonAnimation.state.GetCurrent(0).TrackTime > 0.4f, "start animation frozen");
        press(mid);
        // Holds the button while pressing at offsets 1, 601, … 4801 to the left of mid, with no
        // release in between. The rotation must stop at 280 degrees, that is -80.
        for (int i = 0; i <= 8; i++) press(mid - new Vector3(1 + 600 * i, 0, 0));
        Assert.Equal(280f, p.triggerBody.transform.eulerAngles.z, 3);
        Vector3 back = mid - new Vector3(4800, 0, 0);
        // Moves back from -4800 in steps of 1000 to -800 and releases there. The skier must then
        // straighten enough to pass through the gate at x 0.
        for (int i = 0; i <= 4; i++) press(back + new Vector3(1000 * i, 0, 0));
        release(back + new Vector3(4000, 0, 0));
        // A y below -11 means the skier is past both the gate at -10 and the error strip at -10.5.
        Assert.True(slide(ss.player, () => ss.player.transform.position.y < -11, 5f), "skier did not pass the gate");
        // Zero penalty shows that the gate was hit, not the error strip.
        Assert.Equal(0f, penalty(gi));
        Assert.True(slide(ss.player, () => ss.finished, 45f), "skier did not finish");
        // The slowest time means bronze and the "07_lose" animation.
        Assert.True(gi.fieteTime > Mathf.Max(gi.heinTime, gi.hinnerkTime), "expected the slowest time");
        Assert.Equal("07_lose", ss.player.skeletonAnimation.state.GetCurrent(0).ToString());
        GameScene.podiumShows(ss.gameBase, "SkiSlalom", "BronzeMedal", faster(gi), slower(gi), "Fiete");
    }

    // ---- Super G: parts of 400 along z (the plain one first, then one with an obstacle in the centre lane
    // in turn), the last with the finish; the piste moves toward the skier at z 0.

    static GameObject piste(string name, Transform holder, params (string name, float x, float z)[] triggers)
    {
        SuperGPiste part = add<SuperGPiste>(name, holder);
        part.decoHolder = GameScene.make("Deco", part.transform).transform;
        GameScene.make("Tree", part.decoHolder);
        foreach (var (n, x, z) in triggers)
        {
            // Each trigger is placed at (x, 0, z). Obstacles are 8 wide and everything else 40
            // wide, so an obstacle at x 0 reaches only skiers within 4 of the centre.
            BoxCollider c = add<BoxCollider>(n, part.transform, x, 0, z);
            c.size = new Vector3(n == "Obstacle" ? 8 : 40, 1, 1);
            if (n == "Obstacle") c.gameObject.AddComponent<SuperGTrackAsset>().state = SuperGTrackAsset.State.obstacle;
        }
        return part.gameObject;
    }

    static SuperG superGScene(GameBase gb)
    {
        gb.gameInterface.gameType = GameInterface.GameType.superG;
        Transform s = gb.scene.transform;
        SuperG sg = gb.superG = add<SuperG>("SuperG", s);
        sg.gameBase = gb; sg.gameInterface = gb.gameInterface;
        sg.piste = GameScene.make("Piste", s).transform;
        sg.partPrefaps = GameScene.make("Parts", s).transform;
        // The parts list holds the obstacle part first and the plain part second.
        sg.parts = new List<GameObject> { piste("Obstacles", sg.partPrefaps, ("Obstacle", 0, 200)), piste("Plain", sg.partPrefaps) };
        // In the final part, the deceleration trigger sits at z 100 and the final gate at z 150.
        sg.finalPart = piste("Final", sg.partPrefaps, ("DeccelerateTrigger", 0, 100), ("FinalGate", 0, 150));
        SuperGPlayer p = sg.player = add<SuperGPlayer>("Player", s);
        p.superG = sg;
        p.body = p.gameObject.AddComponent<Rigidbody>();
        p.skeletonAnimation = p.gameObject.AddComponent<SkeletonAnimation>();
        p.trail = GameScene.make("Trail", p.transform);
        p.ParticleMoveLeft = add<ParticleSystem>("MoveLeft", p.transform); p.ParticleMoveRight = add<ParticleSystem>("MoveRight", p.transform);
        p.hit = add<ParticleSystem>("Hit", p.transform); p.hitFalse = add<ParticleSystem>("HitFalse", p.transform);
        p.landing = add<ParticleSystem>("Landing", p.transform); p.deccelParticle = add<ParticleSystem>("Brake", p.transform);
        p.leftBehind = add<ParticleSystem>("LeftBehind", p.transform); p.rightBehind = add<ParticleSystem>("RightBehind", p.transform);
        return sg;
    }

    /// <summary>
    /// Static and shared across glide calls, so each collider is sent at most once per run.
    /// superGRun clears it.
    /// </summary>
    static readonly HashSet<Collider> passed = new HashSet<Collider>();

    /// <summary>Frames while the piste moves; a trigger reaching the skier's z within its width is sent to him.</summary>
    static bool glide(SuperG sg, Func<bool> until, float seconds)
    {
        Transform p = sg.player.transform;
        for (float t = 0; t < seconds && !until(); t += 1f / 60f)
        {
            Host.step();
            foreach (BoxCollider c in Host.all<BoxCollider>())
            {
                Vector3 q = c.transform.position;
                // passed.Add runs before the width test. A trigger is therefore marked in the
                // first frame its z reaches the skier's, even when it is out of his reach, and is
                // never sent later. For example, the obstacle at x 0 against a skier at x -10: 10
                // ≥ 4, so it is marked but not sent.
                if (q.z <= p.position.z && passed.Add(c) && Mathf.Abs(q.x - p.position.x) < c.size.x / 2) Host.send(p.gameObject, "OnTriggerEnter", c);
            }
        }
        return until();
    }

    /// <summary>Start button → countdown → a tap starts the skier and the piste; he drives.</summary>
    static SuperG superGRun()
    {
        // Cleared because the set outlives each test and run.
        passed.Clear();
        SuperG sg = null;
        GameBase gb = GameScene.standalone("SuperG", g => sg = superGScene(g));
        GameScene.start(gb);
        Assert.True(World.runUntil(() => sg.gameStarted, 5f), "no countdown end");
        tap(mid);
        // The skier must reach drive within 2 seconds, and the piste must by then have moved to
        // negative z.
        Assert.True(glide(sg, () => sg.player.state == SuperGPlayer.State.drive, 2f), "skier did not drive");
        Assert.True(sg.piste.position.z < 0, "the piste did not move");
        return sg;
    }

    [Fact]
    public void superGSwipeLeavesTheObstacleLaneAndTheFinalGateRanksTheTime()
    {
        SuperG sg = superGRun();
        GameInterface gi = sg.gameInterface;
        press(mid);
        // The button is held for one frame 100 pixels to the left, then released. After 0.6
        // seconds the skier must be in the left lane at x -10, clear of the 8-wide obstacle.
        Host.mouse(mid + new Vector3(-100, 0, 0), true); Host.step();
        release(mid + new Vector3(-100, 0, 0));
        Host.run(0.6f);
        Assert.Equal(SuperG.Track.left, sg.track);
        Assert.Equal(-10f, sg.player.transform.position.x, 3);
        Assert.True(glide(sg, () => sg.player.state == SuperGPlayer.State.stop, 60f), "final gate not reached");
        float atGate = gi.fieteTime;
        // A run below 60 seconds cannot include the 60-second obstacle penalty.
        Assert.True(atGate < 60f, "an obstacle was hit");
        GameScene.podiumShows(sg.gameBase, "SuperG", "GoldMedal", "Fiete", faster(gi), slower(gi));
        // The stopwatch must not move after the podium.
        Assert.Equal(atGate, gi.fieteTime);
    }

    [Fact]
    public void penaltySecondsLugeBanksSlalomMissedGateSuperGObstacle()
    {
        // Luge: each bank contact costs a second, left as right; a lasting contact counts once.
        Luge l = lugeRun();
        GameInterface gi = l.gameInterface;
        // The first left contact adds 1.
        bank(l, LugeBank.State.left);
        Assert.Equal(1f, penalty(gi));
        // A second enter with no exit in between still leaves 1.
        bank(l, LugeBank.State.left);
        Assert.Equal(1f, penalty(gi));
        // After the exit, a right contact adds another second, giving 2.
        bank(l, LugeBank.State.left, "OnTriggerExit2D");
        bank(l, LugeBank.State.right);
        Assert.Equal(2f, penalty(gi));

        // Slalom: a missed gate costs a second; the time stops at the finish line, not after the braking.
        SkiSlalom ss = slalomRun(5, -40);
        gi = ss.gameInterface;
        Assert.True(slide(ss.player, () => ss.player.transform.position.y < -11, 5f), "skier did not pass the gate");
        Assert.Equal(1f, penalty(gi));
        Assert.True(slide(ss.player, () => ss.player.state == SkiSlalomPlayer.State.decelerate, 5f), "finish not reached");
        // Captures the shown time, the elapsed time at the finish crossing and the speed there, to
        // compare after braking.
        float shown = gi.fieteTime, atFinish = Time.time - gi.startTime, v = ss.player.triggerBody.velocity.magnitude;
        slide(ss.player, () => false, 0.5f);
        // Half a second later the speed must be below 75% of the speed at the crossing.
        Assert.True(ss.player.triggerBody.velocity.magnitude < v * 0.75f, "no braking after the finish line");
        Assert.True(slide(ss.player, () => ss.finished, 3f), "skier did not stop");
        Assert.Equal(shown, gi.fieteTime);
        // The final time equals the elapsed time at the crossing plus the one-second penalty for
        // the missed gate.
        Assert.Equal(atFinish + 1f, gi.fieteTime, 3);

        // Super G: an obstacle costs a minute.
        SuperG sg = superGRun();
        gi = sg.gameInterface;
        Assert.Equal(0f, penalty(gi));
        // With no swipe, the skier stays in the centre lane and must hit the obstacle within 30
        // seconds.
        Assert.True(glide(sg, () => penalty(gi) > 0, 30f), "no obstacle hit");
        Assert.Equal(60f, penalty(gi));
    }
}
