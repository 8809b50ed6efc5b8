/*
 * Destroys its parent object, checked every frame, once the particle system is no longer playing.
 */
using UnityEngine;

public class LugeStartParticle : MonoBehaviour {
  public ParticleSystem particle;

  void Update () {
    if(!particle.isPlaying){
      Destroy(transform.parent.gameObject);
    }
  }
}
