// Biathlon, curling, ice hockey and short track: start button → play → result → medal registered with
// Main → podium; then the rules those runs do not reach.
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using BState = BiathlonPlayer.State;

public class DisciplineTestsC
{
    static readonly string[] names = { "Fiete", "Hein", "Hinnerk" };

    static GameObject at(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = GameScene.make(name, parent);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component { return at(name, parent, x, y).AddComponent<T>(); }

    static GameObject box(string name, Transform parent, float x, float y, float w, float h, int layer = 0)
    {
        GameObject go = at(name, parent, x, y);
        go.layer = layer;
        go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        return go;
    }

    static List<GameObject> gos(string prefix, Transform parent, int n) { return Enumerable.Range(1, n).Select(i => at(prefix + i, parent)).ToList(); }

    static void step(int frames) { for (int i = 0; i < frames; i++) Host.step(); }

    static void until(Func<bool> cond, float seconds, string what) { Assert.True(World.runUntil(cond, seconds), what); }

    static void click() { Host.mouse(Vector3.one, true); Host.step(); Host.mouse(Vector3.one, false); Host.step(); }

    static void about(float expected, float actual) { Assert.InRange(actual, expected - 0.05f, expected + 0.05f); }

    static string anim(SkeletonAnimation a) { return a.state.GetCurrent(0).ToString(); }

    // ---- Biathlon

    const int rangeLayer = 9;

    static List<ShootingTarget> targets(Transform parent, bool colliders)
    {
        var list = new List<ShootingTarget>();
        for (int i = 0; i < 5; i++)
        {
            ShootingTarget t = colliders ? box("Target" + i, parent, 2f * i - 4, 0, 1, 1, rangeLayer).AddComponent<ShootingTarget>() : add<ShootingTarget>("Target" + i, parent);
            t.flap = at("Flap", t.transform); t.errorGap = at("ErrorGap", t.transform); t.sucessGap = at("SuccessGap", t.transform);
            list.Add(t);
        }
        return list;
    }

    static Biathlon biathlonScene(GameBase gb)
    {
        Transform s = gb.scene.transform, ui = gb.gameInterface.transform;
        gb.gameInterface.gameType = GameInterface.GameType.biathlon;
        GameScene.pistol(gb);
        Biathlon b = gb.biathlon = add<Biathlon>("Biathlon", s);
        b.gameBase = gb; b.gameInterface = gb.gameInterface;
        // The range: targets and the board behind them sway with RangeScene; the sight (diopter) does not.
        ShootingRange r = b.shootingRange = add<ShootingRange>("ShootingRange", s);
        r.biathlon = b; r.layerMask = 1 << rangeLayer;
        r.diopter = at("Diopter", r.transform).transform;
        r.scene = at("RangeScene", r.transform).transform;
        r.targets = targets(r.scene, true);
        box("Board", r.scene, 0, 0, 14, 6, rangeLayer);
        r.penaltyCounter = at("PenaltyCounter", r.transform);
        r.numbers = gos("", r.penaltyCounter.transform, 5);
        SplitTimePanel split = add<SplitTimePanel>("SplitTimePanel", ui);
        split.panels = new List<SplitTime>();
        split.playerList = b.rivals = new List<BiathlonPlayer>();
        foreach (string n in names)
        {
            BiathlonPlayer p = add<BiathlonPlayer>(n, s);
            p.playerName = n; p.controller = b; p.gameBase = gb; p.shootingRange = r;
            p.isCameraTrigger = n == "Fiete";
            p.skeletonAnimation = p.gameObject.AddComponent<SkeletonAnimation>();
            p.body = p.gameObject.AddComponent<Rigidbody2D>();
            p.frontWheelJoint = add<HingeJoint2D>("FrontWheel", p.transform);
            p.rearWheelJoint = add<HingeJoint2D>("RearWheel", p.transform);
            p.fiete = b.player ?? p;
            if (n == "Fiete") b.player = split.mainPlayer = p;
            else
            {
                DispersionPattern d = p.dispersionPattern = add<DispersionPattern>("Dispersion" + n, ui);
                d.player = p; d.rectTrans = d.gameObject.AddComponent<RectTransform>();
                d.targets = targets(d.transform, false); d.errors = gos("Error", d.transform, 5); d.errors.ForEach(e => e.SetActive(false)); d.error = at("Error", d.transform);
                if (n == "Hein") b.rival1 = p; else b.rival2 = p;
            }
            b.rivals.Add(p);
            SplitTime row = add<SplitTime>("Row" + split.panels.Count, split.transform);
            row.rectTrans = row.gameObject.AddComponent<RectTransform>();
            row.position = add<Text>("Position", row.transform);
            row.fiete = at("Fiete", row.transform); row.hein = at("Hein", row.transform); row.hinnerk = at("Hinnerk", row.transform);
            split.panels.Add(row);
        }
        foreach (string n in new[] { "shootingRangeTrigger", "RangeSplit", "Finish" }) box(n, s, 0, -20, 1, 1);
        GameObject.Find("Scene/RangeSplit").AddComponent<SplitTimeCollider>().state = SplitTimeCollider.State.shootingRange;
        return b;
    }

    static Biathlon biathlon(int seed)
    {
        UnityEngine.Random.InitState(seed);
        Biathlon b = null;
        GameScene.start(GameScene.standalone("Biathlon", g => b = biathlonScene(g)));
        Assert.Equal("biathlon_01_idle", b.player.skeletonAnimation.state.GetCurrent(0)?.ToString()); // prepared: waiting at the start
        until(() => b.gameBase.gameEnable, 5f, "race not started");
        return b;
    }

    static void touch(TouchPhase phase) { Host.touches(new Touch { phase = phase }); Host.step(); }

    static void tapTouch() { touch(TouchPhase.Began); touch(TouchPhase.Ended); }

    // The skier placed at x (the wheels would have carried him there), and the triggers he met there.
    static void pass(BiathlonPlayer p, float x, params string[] colliders)
    {
        p.transform.position = new Vector3(x, p.transform.position.y, 0);
        foreach (string c in colliders) Host.send(p.gameObject, "OnTriggerEnter2D", GameObject.Find("Scene/" + c).GetComponent<Collider2D>());
    }

    // Fiete reaches the range and fires five clicks, each when the swaying target is (hit) or is not
    // (miss) under the sight; returns the time of the last shot.
    static float shootRange(Biathlon b, params bool[] hits)
    {
        ShootingRange r = b.shootingRange;
        pass(b.player, 40, "shootingRangeTrigger", "RangeSplit");
        until(() => r.gameObject.activeSelf, 2f, "range not opened");
        for (int i = 0; i < 5; i++)
        {
            Transform t = r.targets[i].transform;
            step(20);
            until(() => (Physics2D.Raycast(r.diopter.position, Vector2.zero, 500f, 1 << rangeLayer).transform == t) == hits[i], 30f, "sight never right for target " + i);
            click();
            Assert.Equal(i + 1, r.counter);
        }
        return Time.time - 1 / 60f;
    }

    [Fact]
    public void biathlonTapsDriveFiveShotsCostASecondPerMissAndTheFinishOrderGivesTheMedal()
    {
        Biathlon b = biathlon(7);
        GameBase gb = b.gameBase;
        BiathlonPlayer fiete = b.player, hein = b.rival1, hinnerk = b.rival2;
        ShootingRange r = b.shootingRange;
        Assert.Equal(BState.prepare, fiete.state);
        BiathlonPlayer fast = hein.currentMotorSpeed > hinnerk.currentMotorSpeed ? hein : hinnerk, slow = fast == hein ? hinnerk : hein;

        // Taps 0.3 s apart drive the wheel motors; a touch held in the first 200 frames leaves them after 0.25 s.
        Func<float> motor = () => fiete.frontWheelJoint.motor.motorSpeed;
        tapTouch(); step(16); touch(TouchPhase.Began);
        Assert.Equal(BState.skating, fiete.state);
        Assert.True(motor() < -600f);
        step(45);
        Assert.False(gb.stopClick);
        Assert.Equal(0f, fiete.currentMotorSpeed);
        Assert.True(motor() < -300f);
        touch(TouchPhase.Ended);
        // After ~200 frames (stopClick) holding keeps the motor driven: it follows the skier's speed.
        until(() => gb.stopClick, 4f, "stopClick not set");
        tapTouch(); step(16); touch(TouchPhase.Began); step(10);
        for (int i = 0; i < 30; i++) { Assert.Equal(-fiete.currentMotorSpeed, motor()); Host.step(); }
        Assert.Equal(0f, motor());
        touch(TouchPhase.Ended);

        // Hein reaches the range first and shoots on his own; Fiete rolls in and his range opens.
        pass(hein, 42, "shootingRangeTrigger", "RangeSplit");
        Assert.Equal(BState.shooting, hein.state);
        pass(fiete, 40, "shootingRangeTrigger");
        Assert.Equal(BState.startShooting, fiete.state);
        bool[] hits = { true, false, true, false, true };
        float lastShot = shootRange(b, hits);
        step(10);
        for (int i = 0; i < 5; i++) { Assert.Equal(hits[i], r.targets[i].sucessGap.activeSelf); Assert.Equal(!hits[i], r.targets[i].errorGap.activeSelf); }

        // Two misses: the penalty counter shows 2, then 1, a second each; then the race goes on.
        var shown = new List<string>();
        until(() =>
        {
            GameObject n = r.numbers.FirstOrDefault(g => g.activeInHierarchy);
            if (n != null && shown.LastOrDefault() != n.name) shown.Add(n.name);
            return fiete.state != BState.shooting;
        }, 6f, "race not resumed");
        Assert.Equal(new[] { "2", "1" }, shown);
        about(0.6f + 2 + 0.3f, Time.time - lastShot);
        // Leaving the range shows the split ranking by distance: Hein (at 42), Fiete (40), Hinnerk.
        var rows = SplitTimePanel.instance.panels;
        Assert.True(rows[0].hein.activeSelf && rows[1].fiete.activeSelf && rows[2].hinnerk.activeSelf);

        // Finish: the rival that drew the faster motor first, Fiete second, the slower one last.
        pass(fast, 100, "Finish");
        pass(fiete, 100, "Finish");
        pass(slow, 100, "Finish");
        Assert.Equal("2.", gb.gameInterface.positionFieteLabel.text);
        GameScene.podiumShows(gb, "Biathlon", "SilverMedal", fast.playerName, "Fiete", slow.playerName);
    }

    [Fact]
    public void biathlonCleanRangeGoesOnAfterOneAndAHalfSecondsAndARivalWaitsASecondPerMissPlusOne()
    {
        Biathlon b = biathlon(2);
        BiathlonPlayer hein = b.rival1;
        DispersionPattern d = hein.dispersionPattern;
        pass(hein, 40, "shootingRangeTrigger", "RangeSplit");
        Func<int> misses = () => d.errors.Count(e => e.activeSelf);
        until(() => misses() + d.targets.Count(t => t.flap.activeSelf) == 5, 10f, "Hein's five shots");
        float last = Time.time;
        Assert.True(misses() > 0);
        until(() => hein.state != BState.shooting, 8f, "Hein not back in the race");
        about(misses() + 1, Time.time - last);

        last = shootRange(b, true, true, true, true, true);
        until(() => b.player.state != BState.shooting, 3f, "race not resumed");
        about(1.5f + 0.3f, Time.time - last);
        Assert.False(b.shootingRange.penaltyCounter.activeSelf);

        // At a second range Hein starts again with no misses shown.
        box("RangeSplit2", b.gameBase.scene.transform, 0, -20, 1, 1).AddComponent<SplitTimeCollider>().state = SplitTimeCollider.State.shootingRange;
        pass(hein, 80, "shootingRangeTrigger", "RangeSplit2");
        Assert.Equal(BState.shooting, hein.state);
        Assert.Equal(0, misses());
    }

    // ---- Curling

    static Curling curlingScene(GameBase gb)
    {
        Transform s = gb.scene.transform;
        Curling c = gb.curling = add<Curling>("Curling", s);
        c.gameBase = gb;
        c.shotHolder = at("ShotHolder", s).transform;
        c.target = at("Target", s, 5).transform;
        CurlingIndicator ind = c.indicator = add<CurlingIndicator>("Indicator", s, 3);
        ind.arrow = add<Image>("Arrow", ind.transform); ind.line = add<Image>("Line", ind.transform);
        c.allCurles = new List<Curle>();
        foreach (string n in names)
        {
            CurlingPlayer p = add<CurlingPlayer>(n, s);
            p.standingPos = at("Standing", p.transform); p.sittingPos = at("Sitting", p.transform); p.waitingPos = at(n + "Waiting", s, -2);
            Transform marker = at(n + "Marker", s).transform;
            marker.gameObject.SetActive(false);
            var two = new List<Curle>();
            for (int i = 0; i < 2; i++)
            {
                Curle st = add<Curle>(n + "Stone" + i, s, -3, -4 - c.allCurles.Count);
                st.controller = c; st.playerName = n; st.body = st.gameObject.AddComponent<Rigidbody2D>(); st.highLight = at("Highlight", s).transform;
                two.Add(st); c.allCurles.Add(st);
            }
            if (n == "Fiete") { c.fiete = p; c.fieteCurles = two; c.fieteMarker = marker; }
            else if (n == "Hein") { c.hein = p; c.heinCurles = two; c.heinMarker = marker; }
            else { c.hinnerk = p; c.hinnerkCurles = two; c.hinnerkMarker = marker; }
        }
        return c;
    }

    // A drag on the ice from (500, 400) by dx pixels, released.
    static void drag(Curling c, float dx)
    {
        Vector3 p0 = new Vector3(500, 400, 0);
        Host.mouse(p0); Host.pointerDown(c.gameObject); Host.step();
        Host.mouse(p0 + new Vector3(dx, 0, 0)); Host.step();
        Host.pointerUp(c.gameObject); Host.step();
    }

    // The pushed stone glides until drag (1/s) has slowed it below the speed Curle takes as rest.
    static void glide(Curle st)
    {
        until(() => st.body.velocity.magnitude > 0, 10f, st.name + " not pushed");
        while (st.body.velocity.magnitude >= 0.2f)
        {
            Vector2 v = st.body.velocity * (1 - 1 / 60f);
            st.body.velocity = v;
            st.transform.position += new Vector3(v.x, v.y, 0) / 60f;
            Host.step();
        }
    }

    static float best(Curling c, List<Curle> stones) { return stones.Min(st => Vector3.Distance(st.transform.position, c.target.position)); }

    [Fact]
    public void curlingDragReleaseInTurnAndTheNearestStonesRankAfterFourShots()
    {
        UnityEngine.Random.InitState(3);
        Curling c = null;
        GameBase gb = GameScene.standalone("Curling", g => c = curlingScene(g));
        GameScene.start(gb);
        until(() => c.fiete.sittingPos.activeInHierarchy, 5f, "Fiete not on his stone");
        Curle first = c.fieteCurles[0];
        Assert.Equal(c.fiete.transform.parent, first.transform);

        // A drag pushed forward (aiming backwards) arms nothing: its release throws no stone.
        drag(c, 80);
        step(10);
        Assert.Equal(Vector2.zero, first.body.velocity);
        Assert.False(c.indicator.gameObject.activeSelf);
        // A short pull back: a soft shot that stops short of the house.
        drag(c, -12);
        // The arrow sits at the end of the line drawn from the indicator (placed at world x 3).
        about(50 + c.indicator.line.rectTransform.sizeDelta.x, c.indicator.arrow.transform.localPosition.x);
        glide(first);
        // Hein and Hinnerk shoot on their own, in turn, each with his second stone.
        step(2);
        Assert.True(c.hein.gameObject.activeSelf && c.fiete.waitingPos.activeSelf);
        glide(c.heinCurles[1]);
        step(2);
        Assert.True(c.hinnerk.gameObject.activeSelf);
        glide(c.hinnerkCurles[1]);
        until(() => c.fiete.sittingPos.activeInHierarchy && c.fiete.transform.parent == c.fieteCurles[1].transform, 5f, "Fiete's second turn");

        // A tap with no drag before a frame throws nothing, in his second turn as in his first.
        Host.pointerDown(c.gameObject); Host.pointerUp(c.gameObject); step(10);
        Assert.Equal(Vector2.zero, c.fieteCurles[1].body.velocity);
        // Fiete places his last stone between the two rivals' nearest stones (a pull of 50 px a unit).
        float dHein = best(c, c.heinCurles), dHinnerk = best(c, c.hinnerkCurles);
        Assert.True(Math.Abs(dHein - dHinnerk) > 0.5f && Math.Min(dHein, dHinnerk) < best(c, c.fieteCurles));
        drag(c, -50 * (5 - (dHein + dHinnerk) / 2 + 0.2f));
        glide(c.fieteCurles[1]);
        string near = dHein < dHinnerk ? "Hein" : "Hinnerk", far = near == "Hein" ? "Hinnerk" : "Hein";
        until(() => gb.runningInList.Count == 3, 2f, "stones not ranked");
        Assert.True((near == "Hein" ? c.heinMarker : c.hinnerkMarker).gameObject.activeSelf);
        GameScene.podiumShows(gb, "Curling", "SilverMedal", near, "Fiete", far);
    }

    // ---- Ice hockey

    static T block<T>(string name, Transform parent, float x, float z, float w, bool trigger = false) where T : Component
    {
        BoxCollider bc = at(name, parent, x, 0, z).AddComponent<BoxCollider>();
        bc.size = new Vector3(w, 4, 0.5f); bc.isTrigger = trigger;
        return bc.gameObject.AddComponent<T>();
    }

    static IceHockey hockeyScene(GameBase gb)
    {
        Transform s = gb.scene.transform;
        gb.gameInterface.gameType = GameInterface.GameType.iceHockey;
        IceHockey h = gb.iceHockey = add<IceHockey>("IceHockey", s);
        h.controller = gb; h.gameInterface = gb.gameInterface;
        Puk puk = h.puk = add<Puk>("Puk", s);
        puk.controller = h; puk.body = puk.gameObject.AddComponent<Rigidbody>();
        puk.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.2f, 0.5f);
        puk.target = at("PukTarget", s).transform; puk.shadow = at("PukShadow", s).transform; puk.material = new PhysicMaterial();
        GameObject spark = at("Spark", s, 0, -20);
        foreach (string n in new[] { "Hinnerk", "Hein" })
        {
            IceHockeyKeeper k = at(n, s, 0, 0, 8).AddComponent<IceHockeyKeeper>();
            k.controller = h; k.puk = puk; k.skeletonAnimation = k.gameObject.AddComponent<SkeletonAnimation>();
            k.colliderHolder = at("Colliders", k.transform);
            IceHockeyCollider body = block<IceHockeyCollider>("KeeperBody", k.colliderHolder.transform, 0, 0, 2);
            body.controller = h; body.getParticleInstance = spark;
            if (n == "Hein") h.hein = k; else h.hinnerk = k;
        }
        // The goal line at z 8.5 between the posts at x ±3.2, the net behind it, the rink fence further back.
        block<IceHockeyGoalCollider>("GoalTrigger", s, 0, 8.5f, 6, true).controller = h;
        float[] xs = { -3.2f, 3.2f, 0, 0 }, zs = { 8.5f, 8.5f, 9.5f, 12 }, ws = { 0.4f, 0.4f, 7, 40 };
        for (int i = 0; i < 4; i++)
        {
            var kind = (IceHockeyCollider.ColliderType)new[] { 2, 2, 1, 3 }[i];
            IceHockeyCollider c = block<IceHockeyCollider>(kind + "" + i, s, xs[i], zs[i], ws[i]);
            c.controller = h; c.colliderType = kind; c.postParticleInstance = spark;
        }
        return h;
    }

    // The screen point whose touch position on the z = 0 plane (Utils.getTouchPos) is (x, y).
    static Vector3 screenOf(float x, float y)
    {
        Transform c = Camera.main.transform;
        float d = -c.position.z, b = (y - c.position.y - c.forward.y * d) / c.up.y;
        return Camera.main.WorldToScreenPoint(c.position + c.right * (x - c.position.x) + c.up * b + c.forward * d);
    }

    // A swipe over `frames` frames from `from` (the puk) to where the shot crosses the goal line (x on z 8.5), then the
    // flight: the puk moves as its velocity carries it up to the first collider, which gets physics' message (its name
    // is returned; null: no shot).
    static string shoot(IceHockey h, float x, Vector3? from = null, int frames = 2, float y = 8.5f)
    {
        Puk puk = h.puk;
        Vector3 a = from ?? Camera.main.WorldToScreenPoint(puk.transform.position), to = screenOf(x, y);
        for (int i = 0; i <= frames; i++) { Host.mouse(a + (to - a) * ((float)i / frames), true); Host.step(); }
        Host.mouse(to, false); Host.step();
        Collider pc = puk.GetComponent<Collider>();
        for (int i = 0; i < 60 && puk.body.velocity.z > 0; i++)
        {
            Vector3 v = puk.body.velocity;
            if (Physics.Raycast(new Ray(puk.transform.position, v), out RaycastHit hit, v.magnitude / 60f))
            {
                puk.transform.position = hit.point;
                if (hit.collider.isTrigger) Host.send(hit.collider.gameObject, "OnTriggerEnter", pc);
                else Host.send(hit.collider.gameObject, "OnCollisionEnter", new Collision(pc, new ContactPoint { point = hit.point }));
                return hit.collider.name;
            }
            puk.transform.position += v / 60f;
            Host.step();
        }
        return null;
    }

    static void ready(IceHockey h, IceHockeyKeeper keeper)
    {
        until(() => h.shotEnable && h.currentKeeper == keeper && keeper.gameObject.activeSelf && h.gameInterface.panelFiete.gameObject.activeSelf
            && h.puk.transform.position == Vector3.zero, 10f, "puk not ready");
        step(5);
    }

    // Five shots at the keeper: at the post (3.2), wide (> 4), at the keeper (0), else into the open corner.
    static void round(IceHockey h, IceHockeyKeeper keeper, params float[] shots)
    {
        foreach (float x in shots)
        {
            ready(h, keeper);
            Assert.Equal(x == 0 ? "KeeperBody" : x == 3.2f ? "post1" : x > 4 ? "ringFench3" : "GoalTrigger", shoot(h, x));
        }
    }

    static IceHockey hockey(int seed)
    {
        UnityEngine.Random.InitState(seed);
        IceHockey h = null;
        GameScene.start(GameScene.standalone("IceHockey", g => h = hockeyScene(g)));
        return h;
    }

    [Fact]
    public void iceHockeySwipeShotsFiveARoundTwoRoundsAndTheGoalResult()
    {
        IceHockey h = hockey(11);
        GameBase gb = h.controller;
        GameInterface gi = gb.gameInterface;

        // Round 1 against Hinnerk: goal, save, goal, post, goal: Fiete wins it 3:2.
        round(h, h.hinnerk, -2.8f, 0, 2.5f, 3.2f, -2.6f);
        Assert.Equal("3", gi.resultFieteLabel.text);
        Assert.Equal("2", gi.resultHinnerkLabel.text);
        Assert.Equal("lose", anim(h.hinnerk.skeletonAnimation));

        // Round 2 against Hein: goal, wide into the fence, save, goal, save: Hein wins it 3:2.
        round(h, h.hein, 2.6f, 6, 0, -2.8f, 0);
        Assert.Equal("2", gi.resultFieteLabel.text);
        Assert.Equal("3", gi.resultHeinLabel.text);
        Assert.Equal("win_dance", anim(h.hein.skeletonAnimation));
        GameScene.podiumShows(gb, "IceHockey", "SilverMedal", "Hein", "Fiete", "Hinnerk");
    }

    [Fact]
    public void iceHockeyOnlyAQuickLongSwipeFromThePukShootsAndOnlyItsFirstContactCounts()
    {
        IceHockey h = hockey(4);
        GameInterface gi = h.gameInterface;
        ready(h, h.hinnerk);
        // Not started on the puk, too slow (over 0.6 s), too short (under one unit): no shot.
        Assert.Null(shoot(h, -2.8f, new Vector3(100, 100, 0)));
        Assert.Null(shoot(h, -2.8f, null, 50));
        Assert.Null(shoot(h, 0.3f, null, 2, 0.5f));
        Assert.Equal(0, h.shotCounter);
        // A goal; the net and the keeper touched by the same shot afterwards score nothing more.
        Assert.Equal("GoalTrigger", shoot(h, -2.8f));
        Collider pc = h.puk.GetComponent<Collider>();
        Host.send(GameObject.Find("Scene/mesh2"), "OnCollisionEnter", new Collision(pc));
        Host.send(GameObject.Find("Scene/Hinnerk/Colliders/KeeperBody"), "OnCollisionEnter", new Collision(pc));
        Assert.Equal(1, h.shotCounter);
        Assert.Equal("1", gi.resultFieteLabel.text);
        Assert.Equal(0, gi.hinnerkPoints);
    }

    // ---- Short track

    const int lapLayer = 10;

    // A lane around the rink, counter-clockwise from just before the lap line: a rectangle of straight Bezier segments.
    static Vector3[] lane(float r)
    {
        var c = new[] { new Vector3(-1.5f, -r), new Vector3(3 + r, -r), new Vector3(3 + r, r), new Vector3(-3 - r, r), new Vector3(-3 - r, -r), new Vector3(-1.5f, -r) };
        return Enumerable.Range(0, 5).SelectMany(i => new[] { c[i], c[i + 1], c[i], c[i + 1] }).ToArray();
    }

    // The rink; a rival's maxSpeed is the seconds his lane takes (±0.5 drawn per lane).
    static Shorttrack shorttrack(float heinSpeed, float hinnerkSpeed)
    {
        UnityEngine.Random.InitState(5);
        Shorttrack st = null;
        GameBase gb = GameScene.standalone("Shorttrack", g =>
        {
            Transform s = g.scene.transform;
            g.gameInterface.gameType = GameInterface.GameType.shorttrack;
            GameScene.pistol(g);
            st = g.shorttrack = add<Shorttrack>("Shorttrack", s);
            st.gameBase = g; st.gameInterface = g.gameInterface;
            box("LapCounter", s, 0, -4, 0.3f, 8, lapLayer);
            box("HalfTrack", s, 0, 4, 0.3f, 8, lapLayer);
            add<ShorttrackCollider>("InnerEdge", s).state = ShorttrackCollider.State.inner;
            add<ShorttrackCollider>("OuterEdge", s).state = ShorttrackCollider.State.outer;
            var paths = new List<ShorttrackPath>();
            foreach (float r in new[] { 2.2f, 3.4f, 4f })
            {
                ShorttrackPath path = add<ShorttrackPath>("Lane" + r, s);
                path.leanTweenPath = path.gameObject.AddComponent<LeanTweenPath>();
                path.leanTweenPath.vec3 = lane(r);
                paths.Add(path);
            }
            for (int i = 0; i < 3; i++)
            {
                string n = names[i];
                ShorttrackPlayer p = add<ShorttrackPlayer>(n, s, -1.5f, -2.8f);
                p.transform.localEulerAngles = new Vector3(0, 0, 180);
                p.playerName = n; p.controller = st; p.isRival = n != "Fiete";
                p.body = p.gameObject.AddComponent<Rigidbody2D>(); p.bodyCollider = p.gameObject.AddComponent<CircleCollider2D>();
                p.skeletonAnimation = add<SkeletonAnimation>("Skeleton", p.transform);
                p.skeletonAnimation.gameObject.AddComponent<Renderer>();
                p.pathList = paths; p.currentPath = paths[i];
                p.maxSpeed = new[] { 6, heinSpeed, hinnerkSpeed }[i];
                if (i == 0) st.fiete = p; else if (i == 1) st.hein = p; else st.hinnerk = p;
            }
        });
        GameScene.start(gb);
        until(() => st.gameStarted, 5f, "race not started");
        return st;
    }

    // A frame of the rink: the hold (mouse) is set, the frame runs, Fiete moves as his velocity carries him, and a
    // skater entering a lap sensor gets OnTriggerEnter2D.
    static void skate(Shorttrack st, Func<ShorttrackPlayer, bool> hold, Func<bool> done, float seconds)
    {
        var skaters = new[] { st.fiete, st.hein, st.hinnerk };
        var inside = new Collider2D[3];
        for (float t = 0; t < seconds && !done(); t += 1 / 60f)
        {
            Host.mouse(new Vector3(512, 384, 0), hold(st.fiete));
            Host.step();
            Vector2 v = st.fiete.body.velocity;
            st.fiete.transform.position += new Vector3(v.x, v.y, 0) / 60f;
            for (int i = 0; i < 3; i++)
            {
                Collider2D c = Physics2D.Raycast(skaters[i].transform.position, Vector2.zero, 1, 1 << lapLayer).collider;
                if (c != null && c != inside[i]) Host.send(skaters[i].gameObject, "OnTriggerEnter2D", c);
                inside[i] = c;
            }
        }
        Assert.True(done(), "not done in " + seconds + " s");
    }

    [Fact]
    public void shorttrackHoldToTurnFiveLapsAndTheFinishOrder()
    {
        Shorttrack st = shorttrack(3, 7);
        GameBase gb = st.gameBase;
        GameInterface gi = gb.gameInterface;
        Assert.True(gi.lapPanelFiete.gameObject.activeSelf);
        // Holding turns Fiete through the curves, letting go runs him straight; the first pass of the line is the
        // start, then five laps count down on his lap panel.
        var laps = new List<string>();
        skate(st, f => Math.Abs(f.transform.position.x) > 3, () =>
        {
            if (gi.fieteLap.text != (laps.LastOrDefault() ?? "")) laps.Add(gi.fieteLap.text);
            return gb.runningInList.Count == 3;
        }, 60f);
        Assert.Equal(new[] { "4", "3", "2", "1", "0" }, laps);
        // Hein's lanes (3 s a lap) beat Fiete, Hinnerk's (7 s) do not.
        GameScene.podiumShows(gb, "Shorttrack", "SilverMedal", "Hein", "Fiete", "Hinnerk");
    }

    [Fact]
    public void shorttrackEdgesSlowAndTurnTheSkaterOffAndALapCountsOnlyAfterTheHalfTrack()
    {
        Shorttrack st = shorttrack(3, 7);
        ShorttrackPlayer f = st.fiete;
        step(200);
        // Turn a frame, held or not: free → with the hold; inner edge → against it (2.5° without a hold); outer → with it.
        Func<bool, float> turn = held =>
        {
            Host.mouse(Vector3.zero, held); Host.step(); Host.step();
            float z = f.transform.eulerAngles.z; Host.step();
            return (f.transform.eulerAngles.z - z + 540) % 360 - 180;
        };
        Assert.True(turn(true) > 2);
        Assert.Equal(0, turn(false), 3);
        foreach (string edge in new[] { "InnerEdge", "OuterEdge" })
        {
            bool inner = edge == "InnerEdge";
            GameObject e = GameObject.Find("Scene/" + edge);
            Host.send(e, "OnCollisionEnter2D", new Collision2D(f.bodyCollider));
            Assert.InRange(turn(true) * (inner ? -1 : 1), 2, 3);
            Assert.Equal(inner ? -2.5f : 2.5f, turn(false), 3);
            about(inner ? 3 : 2, f.body.velocity.magnitude);
            Host.send(e, "OnCollisionExit2D", new Collision2D(f.bodyCollider));
            Host.step();
            about(6, f.body.velocity.magnitude);
            step(200);
            Assert.Equal(ShorttrackPlayer.CollisionState.none, f.collisionState);
        }
        // The start pass of the lap line counts nothing, nor does crossing it again before the half-track.
        foreach (string c in new[] { "LapCounter", "LapCounter", "HalfTrack", "LapCounter", "LapCounter" })
            Host.send(f.gameObject, "OnTriggerEnter2D", GameObject.Find("Scene/" + c).GetComponent<Collider2D>());
        Assert.Equal("4", st.gameInterface.fieteLap.text);
    }
}
