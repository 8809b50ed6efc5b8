/*
 * Makes a button that opens the bundle preview panel from either the start page or the overview,
 * as chosen by the serialized location. On the start page the face moves without end:
 * tweenStartpageButton tweens it toward 20 units below its start y along the tweenPos curve and
 * restarts itself on completion. Unless isOverviewOpenIAPButton is set, the pointer handlers
 * replace ButtonBase's scaling with a short face dip on press and a rise on release; callback
 * fires through setCallBack once the rise completes. With the flag set, they defer to ButtonBase.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class OpenIPAButton : ButtonBase, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{

    [SerializeField]
    private locations location;

    public BundlePreviewPanel previewPanel;
    public Text label;
    public Text textField;

    public bool isOverviewOpenIAPButton;
    public AnimationCurve tweenPos;
    public RectTransform faceRecTrans;
    /// <summary>
    /// Face anchored position captured in Start; the dip and the loop tween toward offsets from its
    /// y.
    /// </summary>
    private Vector3 faceStartPosition;


    void Start()
    {

        if (face)
        {
            faceStartPosition = faceRecTrans.anchoredPosition;
        }
        if (location == locations.startpage)
        {
            callback = openOnStartpage;
            // OnEnable ran before faceStartPosition was set, so the bob starts again from it.
            tweenStartpageButton();
        }
        else
        {
            callback = openOnOverview;
        }
    }

    /// <summary>
    /// Re-enabling clears any press left half done when the object was disabled, so the next press
    /// is accepted.
    /// </summary>
    void OnEnable()
    {
        if (location == locations.startpage)
        {
            tweenStartpageButton();
        }

        mouseIsDown = false;
        finished = true;
        enable = true;
    }

    void OnDisable()
    {
        if (location == locations.startpage)
        {
            // Stops the endless tween while the object is inactive; OnEnable restarts it.
            LeanTween.cancel(faceRecTrans.gameObject);
        }
    }

    void tweenStartpageButton()
    {
        if (face)
        {

            LeanTween.cancel(faceRecTrans.gameObject);
            // Example: with a start y of 100, each cycle tweens from the current y toward 80 over
            // 2.5 s, with the tweenPos curve shaping the motion, and completion starts the next
            // cycle.
            LeanTween.value(faceRecTrans.gameObject, faceRecTrans.anchoredPosition.y, faceStartPosition.y - 20f, 2.5f).setEase(tweenPos).setOnUpdate((float val) =>
            {
                faceRecTrans.anchoredPosition = new Vector2(faceRecTrans.anchoredPosition.x, val);

            }).setOnComplete(tweenStartpageButton);

        }
    }

    void openOnStartpage()
    {
        previewPanel.openPanel("startpage");
    }

    void openOnOverview()
    {
        previewPanel.openPanel("overview");
    }

    public void setButton()
    {
        if (label)
        {
            label.text = ContentData.getLabelText("purchaseBottomLineUpgrade");
        }
    }

    public void hideButton()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Declared without override, so it hides ButtonBase.resetButton: ButtonBase code such as
    /// OnPointerExit still runs the base version, while calls made on an OpenIPAButton reference
    /// reactivate the object and re-enable it.
    /// </summary>
    public void resetButton()
    {
        gameObject.SetActive(true);
        setEnable(true);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {

        // Overview buttons flagged this way keep ButtonBase's scaling behavior unchanged.
        if (isOverviewOpenIAPButton)
        {
            base.OnPointerDown(eventData);
            return;
        }

        // Same guard as ButtonBase: no second press while one is held, unfinished or disabled.
        if (mouseIsDown || finished == false || !enable) return;

        killTweens();

        if (face)
        {
            // Stops the loop tween and dips the face to 20 units below its start over 0.25 s.
            LeanTween.cancel(faceRecTrans.gameObject);
            LeanTween.value(faceRecTrans.gameObject, faceRecTrans.anchoredPosition.y, faceStartPosition.y - 20f, 0.25f).setOnUpdate((float val) =>
            {
                faceRecTrans.anchoredPosition = new Vector2(faceRecTrans.anchoredPosition.x, val);

            });
        }



        exitButton = false;
        mouseIsDown = true;
        finished = false;

        SoundFX.playSound("buttonDown", "GUISounds");

        // Unlike ButtonBase, camera drag is turned off here regardless of enableCameraDrag.
        CameraDrag.setEnable(false);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {


        if (isOverviewOpenIAPButton)
        {
            base.OnPointerExit(eventData);
            return;
        }

        if (mouseIsDown)
        {
            killTweens();

            if (face)
            {
                LeanTween.cancel(faceRecTrans.gameObject);
                // Raises the face back to its start y over 0.2 s, then resumes the loop tween.
                LeanTween.value(faceRecTrans.gameObject, faceRecTrans.anchoredPosition.y, faceStartPosition.y, 0.2f).setOnUpdate((float val) =>
                {
                    faceRecTrans.anchoredPosition = new Vector2(faceRecTrans.anchoredPosition.x, val);

                }).setOnComplete(tweenStartpageButton);
            }

            exitButton = true;
            mouseIsDown = false;
            finished = true;

            setEnable(true);

            if (enableCameraDrag)
            {
                CameraDrag.setEnable(true);
            }


            SoundFX.playSound("buttonUp", "GUISounds");
        }

    }

    public override void OnPointerUp(PointerEventData eventData)
    {

        if (isOverviewOpenIAPButton)
        {
            base.OnPointerUp(eventData);
            return;
        }

        if (!mouseIsDown || !enable) return;

        if (face)
        {
            LeanTween.cancel(faceRecTrans.gameObject);
            // callback fires only once the face has risen back, through setCallBack.
            LeanTween.value(faceRecTrans.gameObject, faceRecTrans.anchoredPosition.y, faceStartPosition.y, 0.2f).setOnUpdate((float val) =>
            {
                faceRecTrans.anchoredPosition = new Vector2(faceRecTrans.anchoredPosition.x, val);

            }).setOnComplete(setCallBack);
        }


        if (enableCameraDrag)
        {
            CameraDrag.setEnable(true);
        }


        SoundFX.playSound("buttonUp", "GUISounds");


        // setCallBack sets finished but disables the button, so the next press needs OnEnable or
        // resetButton to re-enable it.
        mouseIsDown = false;
    }

    

    public enum locations
    {
        startpage,
        overview
    };
}
