/*
 * Tints the tutorial character and its optional shadow with the color theme of the current game.
 */
using UnityEngine;
using Spine;
using Spine.Unity;


public class TutorialFiete : MonoBehaviour {

	public GameBase gameBase;
	public SpriteRenderer shadow;
	public  SkeletonRenderer  skeletonRenderer; 
	// Use this for initialization
	void Start () {

		// The theme must be set first so that tutorialColor matches this game.
		ColorTheme.setColorTheme(gameBase.gameName);

		skeletonRenderer.skeleton.SetColor(ColorTheme.tutorialColor);
		if(shadow) shadow.color = ColorTheme.tutorialColor;

	}

}
