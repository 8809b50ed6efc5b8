/*
 * Turns puck collisions with parts of the goal into keeper reactions. Each collider carries a
 * type, and on contact it reports the matching outcome to the current keeper and plays a sound.
 * For keeper and post hits it also spawns a particle at the first contact point. Contacts are
 * ignored once the keeper's colliderEnable is off, which setShotReaction does on the first report,
 * so one shot yields one outcome.
 */
using UnityEngine;

public class IceHockeyCollider : MonoBehaviour
{
    public enum ColliderType { keeper, mesh, post, ringFench }

    public IceHockey controller;
    public ColliderType colliderType;

    public GameObject getParticleInstance;
    public GameObject postParticleInstance;

    private void OnCollisionEnter(Collision coll)
    {
        Puk puk = coll.transform.GetComponent<Puk>();

        if (puk && controller.currentKeeper.colliderEnable)
        {
            if (colliderType == ColliderType.keeper && controller.currentKeeper.state != IceHockeyKeeper.State.getGoal)
            {
                controller.currentKeeper.setShotReaction(IceHockeyKeeper.State.keep);

                SoundFX.playSound("keeper", "SFX");

                // The loop breaks after the first contact, so at most one particle appears;
                // parenting it to the keeper makes it follow the keeper's movement.
                foreach (ContactPoint hit in coll.contacts)
                {
                    GameObject particle = Instantiate(getParticleInstance);
                    particle.transform.position = hit.point;
                    particle.transform.SetParent(controller.currentKeeper.transform);
                    break;
                }
            }
            else if (colliderType == ColliderType.mesh)
            {
                controller.currentKeeper.setShotReaction(IceHockeyKeeper.State.getGoal);
            }
            else if(colliderType == ColliderType.post)
            {
                SoundFX.playSound("post", "SFX");

                controller.currentKeeper.setShotReaction(IceHockeyKeeper.State.getPost);

                foreach (ContactPoint hit in coll.contacts)
                {
                    GameObject particle = Instantiate(postParticleInstance);
                    particle.transform.position = hit.point;
                    break;
                }
            }

            else if (colliderType == ColliderType.ringFench)
            {
                 SoundFX.playSound("ringFench", "SFX");

                 controller.currentKeeper.setShotReaction(IceHockeyKeeper.State.shotFailed);
            }
        }
    }
}
