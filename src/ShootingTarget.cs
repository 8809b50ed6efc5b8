/*
 * Shows a shot's outcome on a target by toggling a flap and hit or miss markers. A hit or a miss
 * places its marker at the given position and reveals it after a short delay. A hit also grows the
 * flap from zero to full height. prepare undoes all of this, and setSuccess shows the full flap
 * without animation.
 */
using UnityEngine;

public class ShootingTarget : MonoBehaviour
{
    public GameObject flap;
    public GameObject errorGap;
    public GameObject sucessGap;
    public GameObject error;

    void Start ()
    {
        prepare();
    }

    public void prepare()
    {
        flap.SetActive(false);
        flap.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);

        if(errorGap)
            errorGap.SetActive(false);

        if(sucessGap)
            sucessGap.SetActive(false);

        if (error)
            error.SetActive(false);
    }

    public void setHit(Vector2 pos)
    {
        sucessGap.transform.position = new Vector3(pos.x, pos.y, 0.0f) ;
        LeanTween.delayedCall(gameObject, 0.05f, showHit);
    }

    void showHit()
    {
        flap.SetActive(true);
        sucessGap.SetActive(true);
        LeanTween.scaleY(flap, 1.0f, 0.15f).setEase(LeanTweenType.easeInSine).setDelay(0.1f);
    }

    public void setGap(Vector2 pos)
    {
        errorGap.transform.position = new Vector3(pos.x, pos.y, 0.0f);
        LeanTween.delayedCall(gameObject, 0.12f, showGap);
    }

    public void showGap()
    {
        errorGap.SetActive(true);
    }

    public void setSuccess()
    {
        flap.SetActive(true);
        flap.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }
}
