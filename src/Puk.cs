/*
 * Reads a swipe that starts on the puck, using the mouse on desktop and the first touch on mobile.
 * If the swipe is quick and long enough, the puck gets a physics force toward the release point
 * and the keeper starts its dodge. After each shot the puck's own shotEnable blocks input, as does
 * the game's shotEnable. resetPuk then puts the puck back and re-arms both the puck and the
 * keeper's colliders. The shadow follows the puck on the ground plane every frame.
 */
using UnityEngine;

public class Puk : MonoBehaviour
{
    public IceHockey controller;
    public Rigidbody body;

    public Transform target;

    public Transform shadow;

    public PhysicMaterial material;

    private Vector3 startPosition;
    private Vector3 startScreenTouchPosition;

    private float startTime;

    private bool touchBegan;
    private bool movable;
    private Vector3 startTouchPos;

    private bool shotEnable = true;

    // Use this for initialization
    private void Start()
    {
        // Stored once, both as the reset spot and as the reference point for swipe length.
        startPosition = transform.position;

        target.position = startPosition;
    }

    // Update is called once per frame
    private void Update()
    {
        if (shotEnable && controller.shotEnable)
        {
            if (!Application.isMobilePlatform)
            {
                if (Input.GetMouseButtonDown(0))
                    TouchBegan(Input.mousePosition);

                if(Input.GetMouseButtonUp(0))
                    TouchRelease(Input.mousePosition);

                if (touchBegan)
                    onTouchMoved(Input.mousePosition);
            }
            else
            {
                OnScreenTouch();
            }
        }

        Vector3 shadowPos = shadow.transform.position;
        shadowPos.x = transform.position.x;
        shadowPos.z = transform.position.z;
        shadow.transform.position = shadowPos;
    }

    public void stopPuk()
    {
        body.velocity = new Vector3(0.0f, 0.0f, 0.0f);

        // Friction and a downward push make the puck stop sliding after an outcome is recorded;
        // resetPuk sets the friction back to zero for the next shot.
        material.staticFriction = 0.5f;
        material.dynamicFriction = 0.5f;

        Vector3 pos = transform.position;
        transform.position = pos;

        Vector3 forceDirection = new Vector3(0.0f, -400.0f, 0.0f);
        body.AddForce(forceDirection);
    }

    public void resetPuk()
    {
        // Sets the current keeper back to idle; the keeper ignores this while the game's
        // shotEnable is false.
        controller.resume();

        material.staticFriction = 0.0f;
        material.dynamicFriction = 0.0f;

        transform.position = startPosition;
        target.position = startPosition;

        transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        body.velocity = new Vector3(0.0f, 0.0f, 0.0f);
        body.angularVelocity = new Vector3(0.0f, 0.0f, 0.0f);
        gameObject.SetActive(true);

        shotEnable = true;
        controller.currentKeeper.colliderEnable = true;
    }

    void OnScreenTouch()
    {
        if (Input.touchCount <= 0)
            return;

        Touch touch = Input.GetTouch(0);

        if (touch.phase == TouchPhase.Began)
        {
            TouchBegan(touch.position);
        }
        else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
        {
            onTouchMoved(touch.position);
        }
        else if (touch.phase == TouchPhase.Ended)
        {
            TouchRelease(touch.position);
        }
    }

    
    private void TouchBegan(Vector3 screenTouchPosition)
    {
        touchBegan = true;
        movable = false;
        // This converted start point is later compared with the converted release point to measure
        // the swipe distance.
        startTouchPos = Utils.getTouchPos(screenTouchPosition);

        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit))
        {
            if (hit.rigidbody != null)
            {
                // Only a press whose ray hits the puck's own collider arms a shot and starts the
                // swipe timer.
                if (hit.transform == transform)
                {
                    movable = true;
                    startTime = Time.time;
                    startScreenTouchPosition = screenTouchPosition;
                }
            }
            else
            {
                movable = false;
            }

        }
    }

    private void onTouchMoved(Vector3 screenTouchPosition)
    {
        // While the pointer stays within 18 pixels of the start point the timer keeps restarting,
        // so holding still before swiping does not count toward the 0.6 second limit.
        if (Vector3.Distance(startScreenTouchPosition, screenTouchPosition) < 18.0f)
            startTime = Time.time;
    }

    //Shoot Ball
    private void TouchRelease(Vector3 screenTouchPosition)
    {
        if (movable)
        {
            float timeDuration = Time.time - startTime;

            // A shot needs the swipe to end within 0.6 seconds of the last timer restart and to
            // cover at least 1 unit between the converted start and end points.
            if (timeDuration < 0.6f)
            {
                Vector3 endPos = Utils.getTouchPos(screenTouchPosition);
                float swipeLength = Vector3.Distance(endPos, startPosition);
                float distance = Vector3.Distance(startTouchPos, endPos);

                if (distance >= 1.0f)
                {
                    SoundFX.playSingleSound("hit", false);

                    Vector3 targetPos = target.transform.position;
                    // The target takes the release point's x, and its y as z. The puck then turns
                    // to face the target, so the relative force below points toward it.
                    targetPos.x = endPos.x;
                    targetPos.z = endPos.y;
                    target.transform.position = targetPos;


                    transform.LookAt(target);


                    Vector3 targetScreenPos = Camera.main.WorldToScreenPoint(target.position);
                    float upForce = 0.0f;
                    // Lift applies only when the release point is at least 50 pixels above the
                    // target's screen position; 80 pixels above gives an up force of 6 * 80 = 480.
                    if (screenTouchPosition.y - targetScreenPos.y >= 50)
                        upForce = 6.0f * (screenTouchPosition.y - targetScreenPos.y);

                    // Forward force grows with swipe length and falls with duration: a length of 2
                    // over 0.2 seconds gives 70 * 2 / 0.2 = 700.
                    float swipeSpeed = 70.0f * swipeLength / timeDuration;
                    Vector3 forceDirection = new Vector3(0.0f, upForce, swipeSpeed);
                    body.AddRelativeForce(forceDirection);


                   controller.currentKeeper.setReaction();
                    shotEnable = false;

                    // This shot is not counted yet, so a reset follows shots with counter 0 to 3
                    // but not the fifth; for the first keeper, toggleKeeper performs that reset
                    // instead.
                    if(controller.shotCounter < 4)
                    {
                       LeanTween.delayedCall(gameObject, 3.0f, resetPuk);
                    }
                }
            }
        }

        // Cleared on every release, even without a shot, so desktop move tracking stops.
        touchBegan = false;
    }
}
