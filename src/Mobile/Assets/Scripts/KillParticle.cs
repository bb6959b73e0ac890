using UnityEngine;

// Set on a particle prefab just before it is copied: the copy removes itself once its particles have lived out.
public class KillParticle : MonoBehaviour
{
    public bool kill;

    void Start()
    {
        if (kill)
        {
            Destroy(gameObject, GetComponent<ParticleSystem>().startLifetime);
        }
    }
}
