/*
 * Plays a particle system once on start and destroys its game object after the system stops
 * playing.
 */
using UnityEngine;

public class OneWayParticle : MonoBehaviour
{
	public ParticleSystem particle;

    private bool enable;

	void Start ()
    {
        particle.Play();
        enable = true;
	}
	
	void Update ()
    {
        if (enable && !particle.isPlaying)
        {
            Destroy(gameObject);
        }
	}
}
