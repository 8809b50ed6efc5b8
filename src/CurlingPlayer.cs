/*
 * Shows a player figure in one of three states by switching its pose objects on and off. waiting
 * hides the figure itself and shows waitingPos. Both waiting and standing put the figure back at
 * its Awake position with zero rotation.
 */
using UnityEngine;

public class CurlingPlayer : MonoBehaviour {

    public enum State
    {
        waiting,
        standing,
        sitting
    }

    public GameObject standingPos;

    public GameObject sittingPos;

    public GameObject waitingPos;

    private Vector3 defaultPosition;

    private void Awake()
    {
        defaultPosition = transform.position;
    }

    public void setState(State newState)
    {
        switch (newState)
        {
            case State.waiting:
                waitingPos.SetActive(true);
                gameObject.SetActive(false);
                standingPos.SetActive(true);
                sittingPos.SetActive(false);
                transform.position = defaultPosition;
                transform.rotation = Quaternion.Euler(0, 0, 0);
                break;
            case State.standing:
                waitingPos.SetActive(false);
                gameObject.SetActive(true);
                standingPos.SetActive(true);
                sittingPos.SetActive(false);
                transform.position = defaultPosition;
                transform.rotation = Quaternion.Euler(0, 0, 0);
                break;
            // sitting leaves the transform alone. Curling parents the figure to a stone and sets
            // its position there, and rotateShot turns it through setRotation.
            case State.sitting:
                waitingPos.SetActive(false);
                gameObject.SetActive(true);
                standingPos.SetActive(false);
                sittingPos.SetActive(true);
                break;
        }
    }

    public void setRotation(Quaternion rota)
    {
        transform.rotation = rota;
    }
}
