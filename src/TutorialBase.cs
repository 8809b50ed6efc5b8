/*
 * Shared base for the sport tutorials. Awake records the rest positions of the hand and the
 * skeleton holder and parks the hand below its rest spot. Start tints the listed sprites and UI
 * images with the theme's tutorial colour. Subclasses override init to run their demo and
 * stopTutorial to halt it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class TutorialBase : MonoBehaviour
{
    /// <summary>
    /// Set by the subclasses' stopTutorial; their startTutorial callbacks check it before starting
    /// a demo.
    /// </summary>
    [HideInInspector]
    public bool isStopped;

    public GameBase gameBase;

    //Tutorial animation
    public GameObject skeletonHolder;
    public SkeletonAnimation skeletonAnimation;
    public Animator anim;
    public GameObject hand;
    public List<SpriteRenderer> rendererList;
    public List<Image> imageRendererList;

    [HideInInspector]
    public bool firstStart = true;

    [HideInInspector]
    public Vector3 handPos;

    [HideInInspector]
    public Vector3 shadowPos;


    [HideInInspector]
    public Vector3 skeletonPos;
   

    void Awake()
    {
        if(hand)
        {
            // The rest spot that subclasses tween the hand back to in init.
            handPos = hand.transform.localPosition;
            // Parks the hand 6 units below that spot, so the hand can slide in.
            hand.transform.localPosition = new Vector3(hand.transform.localPosition.x, hand.transform.localPosition.y - 6, hand.transform.localPosition.z);
        }

        if(skeletonHolder)
        {
            // The holder's rest position; TutorialLuge measures its upward swipes from it.
            skeletonPos = skeletonHolder.transform.localPosition;
        }
 
    }
    void Start()
    {
        // Picks this game's theme before tutorialColor is read in the loops below.
        ColorTheme.setColorTheme(gameBase.gameName);

        foreach (SpriteRenderer r in rendererList)
        {
            r.color = ColorTheme.tutorialColor;
        }

        foreach(Image img in imageRendererList)
        {
            img.color = ColorTheme.tutorialColor;
        }
    }

    public virtual void init()
    {

    }

    public virtual void stopTutorial()
    {

    }
}
