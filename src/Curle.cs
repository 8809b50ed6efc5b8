/*
 * Moves one thrown curling stone and reports when it stops. startShot activates the stone, pushes
 * it relative to its rotation and arms the rest check 0.1 s later. Once both velocity components
 * are under 0.2, Update disarms the check and calls controller.prepareNextShot, once per throw.
 * Collisions raise drag to 0.8, and freeze makes the body static.
 */
using UnityEngine;

public class Curle : MonoBehaviour {

    public Curling controller;

    public Rigidbody2D body;

    public string playerName;

    public Transform highLight;

    bool enable = false;

    public void startShot(Vector2 force)
    {
        gameObject.SetActive(true);
        body.AddRelativeForce(force);
        // If the check were armed at once, Update could read the velocity before the force acts,
        // while it is still zero, and end the throw at once.
        LeanTween.delayedCall(gameObject, 0.1f, setEnable);

        SoundFX.playSound("shot", "SFX");
    }

    void setEnable()
    {
        enable = true;
    }

    public void setRotation(Quaternion rota)
    {
        transform.rotation = rota;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        body.drag = 0.8f;
        SoundFX.playSound("hit", "SFX");
    }

    public void freeze()
    {
        body.velocity = new Vector2(0, 0);
        body.bodyType = RigidbodyType2D.Static;
    }

    void Update()
    {
        if(enable)
        {
            if (Mathf.Abs(body.velocity.x) < 0.2f) {
                if (Mathf.Abs(body.velocity.y) < 0.2f)
                {
                    enable = false;
                    controller.prepareNextShot();
                }
            }
        }
        highLight.transform.position = transform.position;
    }

}
