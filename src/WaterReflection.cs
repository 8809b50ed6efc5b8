/*
 * Scatters copies of a template sprite under particleHolder and re-scatters them at random
 * intervals. Each initReflection run destroys the holder's children and creates 20 active copies
 * on the configured sorting layer and order. It places the copies at a random local x from 0 to 91
 * and a random y between -3 and 0, then schedules itself again 1 to 2.5 seconds later.
 */
using UnityEngine;

public class WaterReflection : MonoBehaviour {

    public string sortingLayerName;
    public int sortingOder;
    public GameObject masterParticle;
    public Transform particleHolder;

    void Start () {
        initReflection();
    }

    void clearPaticles()
    {
        foreach (Transform child in particleHolder)
        {
            Destroy(child.gameObject);
        }
    }

    void initReflection()
    {

        clearPaticles();

        for (int i = 0; i < 20; i++)
        {

            GameObject particle = Instantiate(masterParticle);
            particle.gameObject.SetActive(true);
            SpriteRenderer particleSpriteRend = particle.GetComponent<SpriteRenderer>();
            particleSpriteRend.sortingLayerName = sortingLayerName;
            particleSpriteRend.sortingOrder = sortingOder;
            particle.transform.SetParent(particleHolder);

            float randX = Random.Range(0f, 91f);
            float randY = Random.Range(0f, -3f);

            particle.transform.localPosition = new Vector3(randX, randY, 0f);
        }

        float time = Random.Range(1f, 2.5f);
        InvokeRepeating("initReflection", time, 0);
    }

}
