/*
 * Tags a piste trigger as obstacle, booster or jump; disabled ones are ignored.
 */
using UnityEngine;

public class SuperGTrackAsset : MonoBehaviour {

    public enum State 
    {
        obstacle,
        booster,
        jump,
    }

    public State state;
    public bool isEnable = true;
}
