/*
 * Plays a named sound through SoundFX, on the SFX group with playSound and on the GUISounds group
 * with playGUISound.
 */
using UnityEngine;
using Spine.Unity;

public class TutorialAnimation : MonoBehaviour
{
    public void playSound(string soundName)
    {
        SoundFX.playSound(soundName, "SFX");
    }

    public void playGUISound(string soundName)
    {
        SoundFX.playSound(soundName, "GUISounds");
    }
}
