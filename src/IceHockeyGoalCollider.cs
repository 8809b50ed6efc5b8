/*
 * A trigger inside the goal: a puck entering it while the keeper still accepts hits scores a goal
 * through setShotReaction and plays a sound.
 */
using UnityEngine;

public class IceHockeyGoalCollider : MonoBehaviour
{
	public IceHockey controller;

    private void OnTriggerEnter(Collider coll)
    {
        Puk puk = coll.transform.GetComponent<Puk>();
        if (puk && controller.currentKeeper.colliderEnable)
        {
            controller.currentKeeper.setShotReaction(IceHockeyKeeper.State.getGoal);

            SoundFX.playSound("wand", "SFX");
        }
    }

}
