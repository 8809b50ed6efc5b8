/*
 * Shows the start screen for the current game, coloured and titled by the game's name, and hands
 * over to GameBase when play begins. closePanel stops the tutorial and closes the pinhole,
 * prepareGame then hides this screen and prepares the scene, and 0.4 s later showGame opens the
 * pinhole with GameBase.setToPreparePosition as the callback, which destroys this screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameStartScreen : MonoBehaviour {
    
	public GameBase gameBase;
	public GameStartButton startButton;

	public Text title;
	public Transform decoHolder;
	public SpriteRenderer renderer;
	public TutorialBase tutorial;

	public Image bg;

	void Start() {
		ColorTheme.setColorTheme( gameBase.gameName );

        // The start button stays disabled until GameBase.ativateGame enables it.
        setStartbutton (false);

		if (ContentData.xmlData != null) {
			title.text = ContentData.getLabelText (("title_" + gameBase.gameName)).ToUpper ();
		}

		bg.color = ColorTheme.bgColor;

		renderer.color = ColorTheme.mainColor;


		if (decoHolder) {
			foreach( Transform item in decoHolder){
				SpriteRenderer decoRenderer = item.GetComponent <SpriteRenderer> ();
				if (decoRenderer) {
					decoRenderer.color = ColorTheme.tutorialColor;
				}
			}
		}

		if (tutorial) {
			tutorial.init ();
		}
	}

    public void resetPanel() {
        startButton.setEnable (true);
        gameObject.SetActive (true);
    }

    public void closePanel() {


		if (tutorial) {
			tutorial.stopTutorial ();
		}

		Pinhole.close( prepareGame );
    }

    void prepareGame() {
        gameObject.SetActive (false);
        gameBase.prepareScene ();

       InvokeRepeating ("showGame", 0.4f, 0);
    }

	void showGame(){
		Pinhole.open (gameBase.setToPreparePosition);
	}

    public void setStartbutton(bool enable) {
		startButton.setEnable ( enable );
    }
}
