/*
 * Static helpers let any script play, stop, read, set, pitch and fade AudioSources by object name
 * instead of holding references to them. Each method looks up the root by name, walks its direct
 * children as folders and their direct children as sounds, and compares names by exact,
 * case-sensitive string equality. Deeper objects are never visited. The only shared state is the
 * scene hierarchy itself, so results change as Framework and game scenes load and unload.
 */
using UnityEngine;

/// <summary>
/// Finds sounds by name exactly two levels under a root found by name: root, then folder, then
/// sound. Nothing happens if the root is absent.
/// </summary>
public class SoundFX : MonoBehaviour
{
    public static void playSound(string soundName, string folderName = "SFX")
    {
        // GameObject.Find returns only active objects, so an inactive root makes these calls
        // no-ops.
        if (GameObject.Find(folderName))
        {
            // GameObject.Find runs twice per call, once for the check and once to iterate, so each
            // call searches the scene twice.
            foreach (Transform folders in GameObject.Find(folderName).transform)
            {
                foreach (Transform obj in folders)
                {
                    AudioSource sound = obj.GetComponent<AudioSource>();
                    // Every match is affected, so one name used in several folders plays in all of
                    // them.
                    if (sound && obj.name == soundName)
                    {
                        sound.Play();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stops every matching source in every folder, the same way playSound starts them all.
    /// </summary>
    public static void stopSound(string soundName, string folderName = "SFX")
    {
        if (GameObject.Find(folderName))
        {
            foreach (Transform folders in GameObject.Find(folderName).transform)
            {
                foreach (Transform obj in folders)
                {
                    AudioSource sound = obj.GetComponent<AudioSource>();
                    if (sound && obj.name == soundName)
                    {
                        sound.Stop();
                    }
                }
            }
        }
    }



    /// <summary>
    /// A missing sound and a silent one both give 0, so callers cannot tell them apart. With
    /// "click" at 0.3 in the first folder and 0.8 in the second, the loop returns 0.8.
    /// </summary>
    public static float getVolume(string soundName, string folderName = "SFX")
    {
        // Returns 0 when nothing matches. With duplicates, the last match wins.
        float volume = 0f;

        if (GameObject.Find(folderName))
        {
            foreach (Transform folders in GameObject.Find(folderName).transform)
            {
                foreach (Transform obj in folders)
                {
                    AudioSource sound = obj.GetComponent<AudioSource>();
                    if (sound && obj.name == soundName)
                    {
                        volume = sound.volume;
                    }
                }
            }
        }

        return volume;
    }

    /// <summary>
    /// The value is written as given to each match; AudioSource itself keeps volume within 0 to 1.
    /// </summary>
    public static void setVolume (float volume, string soundName, string folderName = "SFX")
    {
        if (GameObject.Find(folderName))
        {
            foreach (Transform folders in GameObject.Find(folderName).transform)
            {
                foreach (Transform obj in folders)
                {
                    AudioSource sound = obj.GetComponent<AudioSource>();
                    if (sound && obj.name == soundName)
                    {
                        sound.volume = volume;
                    }
                }
            }
        }
    }

    /// <summary>
    /// No AudioSource is required here. Each name match overwrites the result, so a later match
    /// that has no Sound replaces an earlier found Sound with null.
    /// </summary>
    public static Sound getSound(string soundName, string folderName = "SFX")
    {
        // Returns null if the name is missing or the object has no Sound. With duplicates, the
        // last match wins.
        Sound currentSound = null;

        if (GameObject.Find(folderName))
        {
            foreach (Transform folders in GameObject.Find(folderName).transform)
            {
                foreach (Transform obj in folders)
                {
                    if (obj.name == soundName)
                    {
                        currentSound = obj.GetComponent<Sound>();
                    }
                }
            }
        }

        return currentSound;
    }

    /// <summary>
    /// Pitch is set at once on every match, with no tween, and stays until changed again.
    /// </summary>
    public static void pitchSound(float pitch, string soundName, string folderName = "SFX")
    {
        if (GameObject.Find(folderName))
        {
            foreach (Transform folders in GameObject.Find(folderName).transform)
            {
                foreach (Transform obj in folders)
                {
                    AudioSource sound = obj.GetComponent<AudioSource>();
                    if (sound && obj.name == soundName)
                    {
                        sound.pitch = pitch;
                    }
                }
            }
        }
    }

   /// <summary>
   /// Uses Sound.fadeVolume, which stops the source at 0. fadeSoundToVolume uses fadeToVolume and
   /// keeps it playing.
   /// </summary>
   public static void fadeToVolume (float volume, float time, string soundName, string folderName = "SFX")
    {
        if (GameObject.Find(folderName))
        {
            foreach (Transform folders in GameObject.Find(folderName).transform)
            {
                foreach (Transform obj in folders)
                {
                    AudioSource sound = obj.GetComponent<AudioSource>();
                    // Both an AudioSource and a Sound must be on the object; a Sound without an
                    // AudioSource is skipped.
                    if (sound && obj.name == soundName)
                    {
                        Sound s = obj.GetComponent<Sound>();
                        if (s)
                        {
                            s.fadeVolume(volume, time);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A source faded this way stays playing at volume 0, so playSingleSound will not restart it
    /// afterwards; raise its volume instead.
    /// </summary>
    public static void fadeSoundToVolume(float volume, float time, string soundName, string folderName = "SFX")
    {
        if (GameObject.Find(folderName))
        {
            foreach (Transform folders in GameObject.Find(folderName).transform)
            {
                foreach (Transform obj in folders)
                {
                    AudioSource sound = obj.GetComponent<AudioSource>();
                    if (sound && obj.name == soundName)
                    {
                        Sound s = obj.GetComponent<Sound>();
                        if (s)
                        {
                            s.fadeToVolume(volume, time);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Searches only under "SFX" and never restarts a source that is already playing.
    /// </summary>
    public static void playSingleSound (string soundName, bool forcePlay = false)
    {
        if (GameObject.Find("SFX"))
        {
            foreach (Transform folders in GameObject.Find("SFX").transform)
            {
                foreach (Transform obj in folders)
                {
                    AudioSource sound = obj.GetComponent<AudioSource>();
                    // The isPlaying test means that calling this twice while the clip runs leaves
                    // the second call with no effect, and the clip does not start over.
                    if (sound && obj.name == soundName && !sound.isPlaying)
                    {
                        sound.Play();
                    }
                }
            }
        }
    }
}
