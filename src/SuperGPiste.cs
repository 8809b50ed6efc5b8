/*
 * Represents one piste segment: resetDecoRotation eases each direct child of decoHolder toward
 * zero x rotation, and hideJump deactivates the jump asset if one is set, as done for the opening
 * segment.
 */
using UnityEngine;

public class SuperGPiste : MonoBehaviour {
    public Transform decoHolder;
    public SuperGTrackAsset jump;

	public void resetDecoRotation (float speed) {
        foreach (Transform child in decoHolder)
        {
            LeanTween.value(child.gameObject, child.rotation.x, 0, speed).setEase(LeanTweenType.easeInOutCubic).setOnUpdate(val =>
            {
                Quaternion rota = child.rotation;
                rota.x = val;
                child.rotation = rota;
            });
        }
	}

    public void hideJump()
    {
        if (jump)
        {
            jump.gameObject.SetActive(false);
        }
    }
}
