/*
 * Makes a digit key for the parental gate: it shows its number and on release passes it to
 * parentalGate.setNumber, then re-enables itself for the next press.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumPadButton : ButtonBase {

    public ParentalGate parentalGate;
    public int number;
    public Text numLabel;

    void Start () {
        callback = setNumber;
        numLabel.text = number.ToString();
        setEnable(true);
    }
	

    void setNumber()
    {
        parentalGate.setNumber(number);
        setEnable(true);
    }
}
