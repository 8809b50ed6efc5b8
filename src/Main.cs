/*
 * Keeps one persistent controller that moves the app between the start page, the level overview
 * and the game scenes. Each move follows the same chain: Pinhole.close runs a loader, the loader
 * queues a callback with Progressbar.add, and that callback calls Pinhole.open, whose callback
 * sets up the UI. The field currentPanelName records the active screen and decides what stepBack
 * does. A game is loaded additively after the Framework scene is unloaded, and going back reloads
 * Framework, then restores the saved camera x and medal settings. The music and wind loops are
 * faded to fit each screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;


public class Main : MonoBehaviour {

    // public
   public static string gameName;
   /// <summary>
   /// Set true by replayLastGame and false by setNewGame; startloadGame uses it to choose between
   /// reloading the current scene and leaving the level overview.
   /// </summary>
   public static bool replayGame;

    // static public
   public static Main instance; 

   // serialized
   public HomeButton homeButton;
   public Startpage startpage;
   /// <summary>
   /// Found again by name in init and resetFramework, because reloading the Framework scene creates
   /// new instances.
   /// </summary>
   public GameObject framework;
   public LevelOverview levelOverview;
   public CameraDrag cameraDrag;
   public Sound loopSound;
   public Sound windLoop;

    // hidden
    [HideInInspector]
    public GameBase currentGameBase;



    // private
    Progressbar progressbar;

    /// <summary>
    /// Scene name that loadGameAsync loads and that a replay unloads first.
    /// </summary>
    string currentGameName;
    /// <summary>
    /// True after stepBack leaves a game and false after closeBlend; loadLevelOverview uses it to
    /// choose between reloading the Framework scene and only opening the panel.
    /// </summary>
    bool deleteLastGame;
    bool loadNewGame;
    /// <summary>
    /// Chooses the progress bar label in reloadFramework: currentMedal when true, "levelOverview"
    /// otherwise.
    /// </summary>
    bool setMedal;
   
    /// <summary>
    /// Medal name from the latest registerMedal call.
    /// </summary>
    string currentMedal;

    /// <summary>
    /// One Hashtable per level button, with the keys "buttonName" and "medalName", handed to the
    /// level overview after each Framework reload so medals outlive the scene.
    /// </summary>
    List<Hashtable> levelButtonSettings;

    /// <summary>
    /// Camera x saved when a new game starts and restored when the level overview returns.
    /// </summary>
    float cameraXPos;

    /// <summary>
    /// Start page volume of the music loop, read before any fade changes it.
    /// </summary>
    float loopVolume;
    float loopVolumeOverview;

    /// <summary>
    /// Wind volume from the inspector; wind fades back up to this value.
    /// </summary>
    float windVolume;
    
    /// <summary>
    /// Holds "startpage", "levelOverview" or "game"; stepBack branches on it.
    /// </summary>
    public string currentPanelName = "startpage";
   
    /// <summary>
    /// Scene that reloadFramework unloads; startloadGame updates it.
    /// </summary>
    string lastGameName = "null";






    /// <summary>
    /// Keeps this object across scene loads and publishes it as instance for the static methods.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(this);
        Application.targetFrameRate = 600;
        
        instance = this;
        levelButtonSettings = new List<Hashtable>();
    }



    /// <summary>
    /// Binds to objects in the Framework scene by name and hides the level overview, then schedules
    /// startStartscreenLoop after 0.15 seconds.
    /// </summary>
    public void init () 
    {
        homeButton.setButtonColor("startPage");

        framework = GameObject.Find("Framework");

        levelOverview = GameObject.Find("LevelOverview").GetComponent<LevelOverview>();
        levelOverview.hidePanel();

        startpage = GameObject.Find("Startpage").GetComponent<Startpage>();

        UI.initItems();

        InvokeRepeating("startStartscreenLoop", 0.15f, 0);
    }

    /// <summary>
    /// Records the inspector volumes before any fade, so later fades can return to them.
    /// </summary>
    public void startStartscreenLoop()
    {
        loopVolume = loopSound.sound.volume;
        loopVolumeOverview = 0.2f;

        windVolume = windLoop.sound.volume;

        startMainLoop();
    }


    /// <summary>
    /// Starts the loop if it is not playing. If it is playing but faded to 0, as after entering a
    /// game, it fades back to 0.2 and the wind restarts from silence. At an audible volume nothing
    /// changes.
    /// </summary>
    public void startMainLoop()
    {
        if (!loopSound.sound.isPlaying)
        {
            loopSound.sound.Play();
        }
        else if (loopSound.sound.volume <= 0f)
        { 
            loopSound.fadeToVolume(loopVolumeOverview, 1.5f);

            windLoop.sound.volume = 0f; windLoop.sound.Play();
            windLoop.fadeToVolume(windVolume, 1.5f);
        }
    }



    /// <summary>
    /// Static entry that shows the start page and enables its buttons.
    /// </summary>
    public static void onFirstOpen()
    {
		UI.setStartpage ();
        instance.startpage.startButton.setEnable(true); 
        instance.enableStatpageButton();
    }

    void enableStatpageButton()
    {
        startpage.toggleEnable(true);
    }


  

    /// <summary>
    /// Closes the pinhole transition first, then starts loading the web page.
    /// </summary>
    public void openMoreApps()
    {
        Pinhole.close(startLoadMoreApps);
    }

    /// <summary>
    /// Hides the framework behind a progress entry and requests the page 0.6 seconds later.
    /// </summary>
    public void startLoadMoreApps()
    {
        Progressbar.add(loadMoreApps, currentPanelName, false);
        Progressbar.loadMoreApps();
        framework.SetActive(false);

        InvokeRepeating("loadMoreApps", 0.6f, 0);
    }

    public void loadMoreApps()
    {
        WebViewManager.loadPage();
    }





    /// <summary>
    /// Removes the progress entry, then shows the web view once the pinhole has opened.
    /// </summary>
    public static void onMoreAppsComplete()
    {
        Progressbar.deleteItem();
        Pinhole.open(showWebView);
    }

    public static void showWebView()
    {
        WebViewManager.showWebView();
    }


    






    /// <summary>
    /// Brings the hidden framework back and restores the start page.
    /// </summary>
    public static void showFrameWork ()
    {
        instance.framework.SetActive(true);
        UI.showPanel();
        UI.setStartpage();
        instance.startMainLoop();
    }

	/// <summary>
	/// Same as showFrameWork, but it also removes the progress bar and reopens the pinhole without
	/// a callback.
	/// </summary>
	public static void resetStartpage ()
	{
		Progressbar.remove ();
		Pinhole.open (null);

	    instance.framework.SetActive(true);
        UI.showPanel();
		UI.setStartpage();
		instance.startMainLoop();
	}

    



  

    /// <summary>
    /// Cancels every tween and pending invoke, disables dragging and fog, and restores the
    /// perspective camera 0.6 seconds later, then acts on currentPanelName.
    /// </summary>
    public void stepBack()
    {
        LeanTween.cancelAll();
        CameraDrag.setEnable(false);

        RenderSettings.fog = false;
        UI.hideHomeButton();

        CancelInvoke();

        LeanTween.delayedCall(0.6f, setCameraPerspective);

        // From the level overview: the music returns to its start page volume and the wind fades
        // out, and fadeVolume stops it at 0.
        if (currentPanelName == "levelOverview")
        {
            UI.prepareStartpage();
            Pinhole.close(loadStartpage);


            loopSound.fadeToVolume(loopVolume, 1.5f);


            windLoop.fadeVolume(0f, 1.5f);
        }

       

        // From a game: the Framework scene was unloaded, so the flag makes loadLevelOverview
        // reload it.
        if (currentPanelName == "game")
        {
            currentGameBase.deativateGame();

            deleteLastGame = true;
            Pinhole.close(loadLevelOverview);
        }

        if (currentPanelName == "startpage")
        {
            Application.Quit();
        }
    }




    /// <summary>
    /// Keeps the camera's x and y but sets z to -10 and clears its rotation.
    /// </summary>
    void setCameraPerspective()
    {
        Camera.main.orthographic = false;
        Camera.main.fieldOfView = 75;

        Camera.main.gameObject.transform.position =
            new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, -10);

        Camera.main.transform.eulerAngles = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Leaves the camera position unchanged; the size of 7.68 matters only when the camera is
    /// orthographic.
    /// </summary>
    void setCamera()
    {
        Camera.main.orthographic = false;
        Camera.main.orthographicSize = 7.68f;
        Camera.main.fieldOfView = 75;

        Camera.main.transform.eulerAngles = new Vector3(0, 0, 0);
    }



    /// <summary>
    /// Only "levelOverview" does anything. Coming from the start page, the framework is still
    /// loaded, so no reload is requested.
    /// </summary>
    public void closeBlend(string target)
    {
        
        if (target == "levelOverview")
        {
            deleteLastGame = false;
            Pinhole.close(loadLevelOverview);

            loopSound.fadeToVolume(loopVolumeOverview, 1.5f);



            windLoop.sound.volume = 0f; windLoop.sound.Play();
            windLoop.fadeToVolume(windVolume, 1.5f);
        }
    }




    /// <summary>
    /// Runs behind the closed pinhole, freeing unused assets before loading.
    /// </summary>
    public void loadLevelOverview()
    {
        Resources.UnloadUnusedAssets();
		GC.Collect ();

        UI.hideMoreAppsButton();

        setCamera();

        currentPanelName = "levelOverview";

       

        // Returning from a game reloads the Framework scene without the medal label; otherwise the
        // existing panel opens through the progress bar.
        if (deleteLastGame) {
			 setMedal = false;
			reloadFramework ();
		} else {
            homeButton.setButtonColor (currentPanelName);
		    Progressbar.add (openLevelOverview, currentPanelName, true);
        }

		startMainLoop ();
    }


    /// <summary>
    /// Reloads the framework with currentMedal as the progress label.
    /// </summary>
    public void resetLevelOverview ()
    {
        currentPanelName = "levelOverview";

		setMedal = true;
        
        reloadFramework ();
		startMainLoop ();
    }




    /// <summary>
    /// Unloads the last game scene, then loads Framework and queues resetFramework to run after it.
    /// </summary>
    public void reloadFramework()
    {
        SceneManager.UnloadScene(lastGameName);

        if (setMedal)
            Progressbar.add (resetFramework, currentMedal, false);
        else
            Progressbar.add(resetFramework, "levelOverview", false);

        StartCoroutine(loadFrameworkAsync());
    }

    /// <summary>
    /// Loads Framework additively and reports progress as a percentage, for example 0.45 becomes
    /// 45.
    /// </summary>
    IEnumerator loadFrameworkAsync()
    {
        AsyncOperation operation = Application.LoadLevelAdditiveAsync("Framework");
        while (!operation.isDone)
        {
            yield return (operation.isDone);
            Progressbar.setPercent(operation.progress*100);
        }
    }

    /// <summary>
    /// Finds the new scene's objects again, restores the camera x, and reapplies the saved medal
    /// settings before opening the pinhole.
    /// </summary>
    public void resetFramework()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect ();

        Camera.main.transform.position = new Vector3(cameraXPos, 0, Camera.main.transform.position.z);
        Camera.main.transform.eulerAngles = new Vector3(0, 0, 0);

        homeButton.setButtonColor(currentPanelName);

        framework = GameObject.Find("Framework");

        levelOverview = GameObject.Find("LevelOverview").GetComponent<LevelOverview>();
        startpage = GameObject.Find("Startpage").GetComponent<Startpage>();

        startpage.hidePanel();

        levelOverview.setLevelButton(levelButtonSettings);
        levelOverview.showPanel();

        Pinhole.open(onOpenLevelOverview);

        startMainLoop();
    }

    /// <summary>
    /// Used when Framework is still loaded, so only panels and the camera change.
    /// </summary>
    public void openLevelOverview()
    {
        Camera.main.transform.position = new Vector3(cameraXPos, 0, Camera.main.transform.position.z);
        Camera.main.transform.eulerAngles = new Vector3(0, 0, 0);

        levelOverview.showPanel();
        startpage.hidePanel();

        Pinhole.open(onOpenLevelOverview);
    }

    /// <summary>
    /// Runs after the pinhole opens; camera dragging becomes possible only from this point.
    /// </summary>
    public void onOpenLevelOverview()
    {
        UI.showPanel();
        UI.setLevelOverview();

        CameraDrag.setEnable(true);
    }


    

    /// <summary>
    /// Queues openStartpage behind the progress bar and shows the more-apps button again.
    /// </summary>
    public void loadStartpage ()
    {
        currentPanelName = "startpage";
        homeButton.setButtonColor(currentPanelName);

        Progressbar.add(openStartpage, currentPanelName, true);
		startMainLoop ();

        UI.showMoreAppsButton();
    }

   

    public void openStartpage()
    {
        UI.showPanel();
        levelOverview.hidePanel();
        startpage.showPanel();

        Pinhole.open(onOpenStartpage);
    }

    public void onOpenStartpage()
    {
        UI.setStartpage();
        enableStatpageButton();
    }

    

   




    /// <summary>
    /// Stores the scene name and hides the top navigation, then loads once the pinhole has closed.
    /// </summary>
    public void setNewGame (string gameName)
    {
        replayGame = false;

        Main.gameName = gameName;
        currentGameName = gameName;

        Pinhole.close(startloadGame);
		UI.instance.topNavi.gameObject.SetActive (false);
    }

    public void replayLastGame()
    {
        replayGame = true;
        Pinhole.close(startloadGame);
    }

   

    /// <summary>
    /// A new game saves the camera x. A replay resets x to 0 and unloads the running scene so it
    /// loads fresh. The load starts 0.5 seconds later. currentGameBase stays null until onloadGame
    /// finds it.
    /// </summary>
    public void startloadGame ()
    {
        currentPanelName = "game";
        CameraDrag.setEnable(false);
		cameraDrag.speed = 0f;

        if (!replayGame)
        {
            cameraXPos = Camera.main.transform.position.x;
            levelOverview.hidePanel();
        }
        else
        {
            Camera.main.transform.position = new Vector3(0, 0, Camera.main.transform.position.z);
            SceneManager.UnloadScene(currentGameName);
        }

        Progressbar.add(onloadGame, currentGameName, false);
      
		InvokeRepeating ("loadGame", 0.5f, 0);

		currentGameBase = null;
        lastGameName = currentGameName;

        homeButton.setButtonColor(currentGameName);
    }

   


    /// <summary>
    /// Unloads Framework only if a loaded scene has that name, then loads the game.
    /// </summary>
    public void loadGame()
    { 
        bool frameworkLoaded = false;

        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            if (SceneManager.GetSceneAt(i).name == "Framework")
                frameworkLoaded = true;
        }

        if (frameworkLoaded)
            SceneManager.UnloadScene("Framework");
       
        StartCoroutine(loadGameAsync());
    }

    IEnumerator loadGameAsync()
    {
        AsyncOperation operation = Application.LoadLevelAdditiveAsync(currentGameName);
        while (!operation.isDone) {
            yield return (operation.isDone);
            Progressbar.setPercent(operation.progress*100);
        }
    }

    /// <summary>
    /// Needs an object named "Game" with a GameBase. The music fades to 0, so a later startMainLoop
    /// takes its fade-in branch.
    /// </summary>
    public void onloadGame()
    {
         currentGameBase = GameObject.Find ("Game").GetComponent<GameBase> ();
         Pinhole.open(showUI);

        loopSound.fadeToVolume(0f, 1.5f);

        windLoop.fadeVolume(0f, 0.5f);


    }

    /// <summary>
    /// Activates the game only after its UI is shown.
    /// </summary>
    public void showUI()
    {
        UI.setGame();
        UI.showPanel();

        currentGameBase.ativateGame();
    }


    /// <summary>
    /// Updates every entry whose buttonName matches, or adds one; ("b1","gold") followed by
    /// ("b1","silver") leaves one entry, silver.
    /// </summary>
    public void registerMedal(string buttonName, string medalName)
    {
        currentMedal = medalName;

        bool addNewSettings = true;

        foreach (Hashtable settings in levelButtonSettings)
        {
            if (settings["buttonName"] as string == buttonName)
            {
                addNewSettings = false;
                settings["medalName"] = medalName;
            }
        }

        if (addNewSettings)
        {
            Hashtable settings = new Hashtable();
            settings["buttonName"] = buttonName;
            settings["medalName"] = medalName;

            levelButtonSettings.Add(settings);
        }
    }


    /// <summary>
    /// The in-app purchase buttons are hidden only once both bundle flags are true.
    /// </summary>
    public void unlockBundle(string bundleName)
    {
        levelOverview.unlockLevel(bundleName);

        if (BundleSettings.unlockedBundle01 && BundleSettings.unlockedBundle02) // if unlocked bundle01 and bundle02
        {
            UI.hideIAPButtons();
        }
    }


   





    

    /// <summary>
    /// Collects garbage every 60th frame. Escape calls stepBack only when an object named
    /// "progressbar" exists and its x is not 0.
    /// </summary>
    private void Update()
    {
        

        if(Time.frameCount % 60 == 0)
        {
            GC.Collect();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameObject progressbarObject = GameObject.Find("progressbar");
            if(progressbarObject)
            {
                if (!progressbarObject.transform.position.x.Equals(0f))
                {
                    print("*******");
                    stepBack();
                }
            }

          
        }

    }
}
