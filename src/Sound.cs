/*
 * Wraps an AudioSource with LeanTween volume fades from the current volume. fadeVolume stops
 * playback when the value reaches 0, while fadeToVolume only changes the volume and leaves it
 * playing.
 */
using UnityEngine;

public class Sound : MonoBehaviour
{
    public AudioSource sound;
    float targetVolume;
    public float defaultVolume;

    void Awake()
    {
        sound = transform.GetComponent<AudioSource>();
        // Captures the volume set on the source before any fade.
        defaultVolume = sound.volume;
    }

    public void fadeVolume(float volume, float time)
    {
        targetVolume = volume;

        LeanTween.value (gameObject, sound.volume, volume, time).setOnUpdate 
		(
			(float val) => 
			{
	        	sound.volume = val;

				// Stopping here means a later fade-in needs Play to be called again.
				if(val <= 0f)
					sound.Stop ();    
			}
		);
    }


    public void fadeToVolume(float volume, float time)
    {
        LeanTween.value(gameObject, sound.volume, volume, time).setOnUpdate
        (
            (float val) =>
            {
                sound.volume = val;
            }
        );
    }

   


    void onUpdateVolume (float volume)
    {
        if (sound)
        {
            sound.volume = volume;
        }
    }

}
