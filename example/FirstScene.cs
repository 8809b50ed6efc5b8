// The engine's part of the start: the objects of the game's first scene and of its "Framework"
// scene, as the scenes would hold them, with just the objects and fields that the scripts look up.
// The scenes and their art are not part of the scripts; this builds them on the stand-ins.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class FirstScene
{
    /// <summary>
    /// The index of a name is its level button's place in the overview: buildFramework names the
    /// button after it, sets it at x = index * 3 and asks bundleOf(index) for its bundle, so
    /// reordering moves levels between the free and bundle groups. bundleOf gives "" for 0 to 3,
    /// the first bundle name for 4 to 8 and the second for 9 onward; Program taps index 13,
    /// FigureSkating, which gets the second bundle and so starts locked.
    /// </summary>
    public static readonly string[] gameNames = { "Skijumping", "SkiFreestyle", "SkiCross", "SnowboardCross", "CrossCountrySkiing",
        "Biathlon", "SpeedSkating", "Curling", "IceHockey", "Luge", "Shorttrack", "SkiSlalom", "SuperG", "FigureSkating" };
    /// <summary>Level buttons of the overview: the first four are free, the rest come with a bundle.</summary>
    public static string bundleOf(int index) { return index < 4 ? "" : index < 9 ? "FieteSports_Bundle01" : "FieteSports_Bundle02"; }

    /// <summary>
    /// Copied into WebViewManager.url when the first scene is built, so a change to it has to come
    /// before build().
    /// </summary>
    public static string moreAppsPage = "http://www.teaser-host.example/appPromotion/moreApps.html";

    /// <summary>Builds the first scene and registers the Framework scene with the host.</summary>
    public static void build()
    {
        // Only registered here; buildFramework reads the panel that buildFirstScene puts on the UI
        // component, so the Framework scene must not be built before the first scene.
        Host.registerScene("Framework", buildFramework);
        Host.build(buildFirstScene);
    }

    /// <summary>
    /// With worldPositionStays false the child keeps its local position, rotation and scale rather
    /// than its world ones. Object names form the paths that GameObject.Find looks up later, such
    /// as SFX/Sounds/MusicLoop and Main/Intro, so renaming one breaks those lookups.
    /// </summary>
    static GameObject make(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Each call makes a new GameObject, so two components added this way never share an object;
    /// where two must share one, as on the camera and on Main, AddComponent is called on that
    /// object directly.
    /// </summary>
    static T add<T>(string name, Transform parent = null) where T : Component { return make(name, parent).AddComponent<T>(); }

    /// <summary>
    /// Fills the five child objects that ButtonBase refers to, so every button script finds its
    /// face, icon, outline, locked base and padlock; only the overview's level buttons pass
    /// levelButton true.
    /// </summary>
    static T button<T>(string name, Transform parent, bool levelButton = false) where T : ButtonBase
    {
        T b = add<T>(name, parent);
        // The Face gets an Image here; shopButton later also puts a RectTransform on it.
        b.face = make("Face", b.transform); b.face.AddComponent<Image>();
        b.icon = make("Icon", b.transform);
        b.outline = make("Outline", b.transform);
        b.lockedBase = make("LockedBase", b.transform);
        b.padlock = make("Padlock", b.transform);
        b.isLevelButton = levelButton;
        return b;
    }

    static Text text(string name, Transform parent) { return add<Text>(name, parent); }

    /// <summary>
    /// Each sound ends up at root/Sounds/name with full volume and a Sound component, e.g.
    /// SFX/Sounds/Wind; each call makes its own Sounds folder under the root it is given.
    /// </summary>
    static void sounds(Transform root, params string[] names)
    {
        Transform folder = make("Sounds", root).transform;
        foreach (string n in names)
        {
            GameObject s = make(n, folder);
            s.AddComponent<AudioSource>().volume = 1f;
            s.AddComponent<Sound>();
        }
    }

    static void buildFirstScene()
    {
        Camera cam = add<Camera>("Main Camera");
        cam.orthographic = true;
        // Orthographic size 7.68 shows 15.36 world units of height; at the 1024 by 768 screen that
        // Program sets, that is 50 pixels per unit and 20.48 units of width. The field of view has
        // no effect while the camera is orthographic.
        cam.orthographicSize = 7.68f;
        cam.fieldOfView = 75;
        // Utils.getTouchPos takes minus the camera z, here 10, as the distance to the z = 0 plane,
        // so this z decides where touches land in the world.
        cam.transform.position = new Vector3(0, 0, -10);
        Pinhole pinhole = cam.gameObject.AddComponent<Pinhole>();
        pinhole.trigger = make("PinholeTrigger", cam.transform);
        CameraDrag drag = cam.gameObject.AddComponent<CameraDrag>();
        // The overview's fourteen level buttons sit at x 0 to 39 in steps of 3, so a range of 0 to
        // 40 lets the drag reach the last one; the component's default maxX of 20 would stop near
        // the seventh.
        drag.minX = 0f; drag.maxX = 40f;

        Transform sfx = make("SFX").transform;
        // MusicLoop and Wind have to stay in this list, because Main's two loop sounds are looked
        // up by these paths below.
        sounds(sfx, "atmo", "swoosh", "fiete", "jumpFiete", "startShot", "steps", "stadion", "silence", "blend", "MusicLoop", "Wind");
        sounds(make("GUISounds").transform, "buttonDown", "buttonUp", "gameApplaus");

        GameObject mainObject = make("Main");
        Main main = mainObject.AddComponent<Main>();
        // Program treats an existing Main/Intro object as the intro screen, so Intro has to stay a
        // child named Intro of the object named Main.
        Intro intro = add<Intro>("Intro", mainObject.transform);
        BundleSettings bundleSettings = mainObject.AddComponent<BundleSettings>();
        WebViewManager webView = mainObject.AddComponent<WebViewManager>();
        webView.url = moreAppsPage;
        Progressbar progressbar = add<Progressbar>("progressbar", mainObject.transform);
        // Progressbar scales this Fill on x by percent over 100, e.g. 50 % gives an x scale of
        // 0.5, and writes the label name passed to add into Label.
        progressbar.fill = make("Fill", progressbar.transform).transform;
        progressbar.label = text("Label", progressbar.transform);

        intro.main = main;
        intro.skeletonAnimation = add<Spine.Unity.SkeletonAnimation>("IntroFiete");
        intro.soundHolder = make("IntroSounds");
        intro.startFiete = intro.skeletonAnimation.gameObject;
        bundleSettings.intro = intro;
        bundleSettings.main = main;
        main.cameraDrag = drag;
        // GameObject.Find only sees objects already made, so these lines have to stay after the
        // sounds are built; a missing path gives null and GetComponent then throws.
        main.loopSound = GameObject.Find("SFX/Sounds/MusicLoop").GetComponent<Sound>();
        main.windLoop = GameObject.Find("SFX/Sounds/Wind").GetComponent<Sound>();

        UI ui = add<UI>("UI");
        Transform uiRoot = ui.transform;
        // One home button is shared: Main and the UI component both hold it, and Program reads
        // UI.instance.homeButton to tell that the level overview shows.
        HomeButton home = button<HomeButton>("HomeButton", uiRoot);
        home.main = main;
        main.homeButton = home;
        ui.homeButton = home;
        ui.topNavi = add<TopNavi>("TopNavi", uiRoot);

        // Its own root: it loads the teaser during the intro, while the UI is still switched off.
        MoreAppsButton moreApps = add<MoreAppsButton>("MoreAppsButton");
        moreApps.main = main;
        // The anchored position is set on the RectTransform added here, not on the plain transform
        // the object was made with.
        moreApps.rectTrans = moreApps.gameObject.AddComponent<RectTransform>();
        moreApps.rectTrans.anchoredPosition = new Vector2(-120f, 80f);
        moreApps.label = text("Label", moreApps.transform);
        moreApps.teaserImage = add<Image>("Teaser", moreApps.transform);
        ui.moreAppsButton = moreApps;

        // The panel is shared by the shop buttons, the purchase and restore buttons, the close
        // button and the parental gate, each of which gets a reference back to it.
        BundlePreviewPanel panel = add<BundlePreviewPanel>("BundlePreviewPanel", uiRoot);
        panel.gameObject.AddComponent<CanvasGroup>();
        ui.bundlePreviewPanel = panel;
        // The false and true flags give the start-page and the overview variant, which shopButton
        // turns into isOverviewOpenIAPButton and the private location field.
        ui.openIPAButton = shopButton("OpenIAPButton", uiRoot, panel, false);
        ui.overviewIPAButton = shopButton("OverviewIAPButton", uiRoot, panel, true);
        panel.openIPAButton = ui.openIPAButton;
        panel.overviewIPAButton = ui.overviewIPAButton;

        Transform p = panel.transform;
        panel.content = make("Content", p);
        Transform c = panel.content.transform;
        panel.blend = add<BundlePreviewBlend>("Blend", p);
        panel.blend.previewPanel = panel;
        // bundleID runs 0, 1, 2 in the order PurchaseBundle01, PurchaseBundle02,
        // PurchaseFullVersion.
        panel.purchaseButton = purchaseButton("PurchaseBundle01", c, panel, 0);
        panel.purchaseButton2 = purchaseButton("PurchaseBundle02", c, panel, 1);
        panel.purchaseButtonFullVersion = purchaseButton("PurchaseFullVersion", c, panel, 2);
        panel.restoreButton = button<RestorePurchaseButton>("RestoreButton", c);
        panel.restoreButton.bundlePreviewPanel = panel;
        panel.restoreButton.label = text("Label", panel.restoreButton.transform);
        panel.closeButton = button<CloseBundlePreviewButton>("CloseButton", uiRoot);
        panel.closeButton.bundlePreviewPanel = panel;
        ui.closeButtonBundle = panel.closeButton;
        panel.headline = text("Headline", c); panel.headline02 = text("Headline02", c); panel.headlineFullversion = text("HeadlineFullVersion", c);
        panel.bottomLine = text("BottomLine", c); panel.bottomLine02 = text("BottomLine02", c);
        panel.bottomLineFullVersion = text("BottomLineFullVersion", c); panel.bottomLineUpgrade = text("BottomLineUpgrade", c);
        panel.priceBundle01 = text("PriceBundle01", c); panel.priceBundle02 = text("PriceBundle02", c); panel.priceFullVersion = text("PriceFullVersion", c);
        // Both bought checks start hidden; everything else made under Content starts active.
        panel.boughtCheckBundle01 = make("BoughtCheckBundle01", c); panel.boughtCheckBundle01.SetActive(false);
        panel.boughtCheckBundle02 = make("BoughtCheckBundle02", c); panel.boughtCheckBundle02.SetActive(false);
        panel.buyCompleteVersion = make("BuyCompleteVersion", c);
        panel.fullversionHolder = make("FullVersionHolder", c);
        panel.priceHolderPack1 = make("PriceHolderPack1", c);
        panel.priceHolderPack2 = make("PriceHolderPack2", c);

        // The gate is a child of the panel, so it is only active in the hierarchy while the panel
        // is.
        ParentalGate gate = add<ParentalGate>("ParentalGate", p);
        gate.bundlePreviewPanel = panel;
        gate.taskHolder = make("TaskHolder", gate.transform);
        gate.taskLabel = text("TaskLabel", gate.taskHolder.transform);
        gate.resultLabel = text("ResultLabel", gate.taskHolder.transform);
        // Ten keys named NumPad0 to NumPad9, each holding its digit in number; these are the only
        // buttons here that set enableCameraDrag to false.
        for (int i = 0; i < 10; i++)
        {
            NumPadButton num = button<NumPadButton>("NumPad" + i, gate.transform);
            num.parentalGate = gate;
            num.number = i;
            num.numLabel = text("Label", num.transform);
            num.enableCameraDrag = false;
        }
        panel.parentalGate = gate;
    }

    static OpenIPAButton shopButton(string name, Transform parent, BundlePreviewPanel panel, bool overview)
    {
        OpenIPAButton b = button<OpenIPAButton>(name, parent);
        b.previewPanel = panel;
        b.isOverviewOpenIAPButton = overview;
        b.label = text("Label", b.transform);
        b.textField = text("TextField", b.transform);
        // The curve goes from 0 at time 0 to 1 at time 1 with eased ends.
        b.tweenPos = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        b.faceRecTrans = b.face.AddComponent<RectTransform>();
        // A serialized private field in the scene: where the button sits.
        typeof(OpenIPAButton).GetField("location", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(b, overview ? OpenIPAButton.locations.overview : OpenIPAButton.locations.startpage);
        return b;
    }

    static PurchaseButton purchaseButton(string name, Transform parent, BundlePreviewPanel panel, int bundleID)
    {
        PurchaseButton b = button<PurchaseButton>(name, parent);
        b.bundlePreviewPanel = panel;
        b.bundleID = bundleID;
        b.label = text("Label", b.transform);
        b.textField = text("TextField", b.transform);
        return b;
    }

    static void buildFramework()
    {
        Transform framework = make("Framework").transform;

        LevelOverview overview = add<LevelOverview>("LevelOverview", framework);
        // Reads UI.instance, so it needs the UI built in buildFirstScene; every level button below
        // gets this same panel.
        overview.bundlePreviewPanel = UI.instance.bundlePreviewPanel;
        overview.buttonHolder = make("Buttons", overview.transform).transform;
        make("LevelOverviewForeground", overview.transform);
        for (int i = 0; i < gameNames.Length; i++)
        {
            LevelButton b = button<LevelButton>(gameNames[i], overview.buttonHolder, true);
            // Local x is index * 3 under Buttons, e.g. index 13 at x 39, inside the 0 to 40 range
            // set on the camera drag.
            b.transform.localPosition = new Vector3(i * 3f, 0, 0);
            b.levelOverview = overview;
            b.levelName = gameNames[i];
            b.previewPanel = overview.bundlePreviewPanel;
            b.bundleName = bundleOf(i);
            // A button is locked exactly when bundleOf gave a name, so the first four start open
            // and the other ten start locked.
            b.isLocked = b.bundleName != "";
            b.medalHolder = make("Medals", b.transform);
            // Medals are listed gold, silver, bronze; code reading medals by index depends on this
            // order.
            b.medals = new List<GameObject> { make("GoldMedal", b.medalHolder.transform), make("SilverMedal", b.medalHolder.transform), make("BronzeMedal", b.medalHolder.transform) };
        }

        Startpage startpage = add<Startpage>("Startpage", framework);
        startpage.title = text("Title", startpage.transform);
        // StartButton is a direct child of Startpage, matching the path Program taps.
        startpage.startButton = add<StartPageButton>("StartButton", startpage.transform);
        startpage.startButton.startpage = startpage;
    }
}
