/*
 * A scene-wide registry of particle templates, reached through the static instance that Awake sets
 * from this object's children. EmitParticles fires one-shot copies: it flips playOnAwake and the
 * KillParticle flag on the template just long enough to instantiate, then sets them back.
 * StartPlaying instead creates tracked copies in particlesStarted, which StopPlaying or
 * StopPlayingAll later stop and destroy. The name-based overloads search the templates in child
 * order and use the first one whose name matches exactly.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticlePlayer : MonoBehaviour
{

    public static ParticlePlayer instance;

    [System.NonSerialized]
    public ParticleSystem[] particleSystems;
    [System.NonSerialized]
    public List<ParticleSystem> particlesStarted;

    // Use this for initialization
    void Awake() {
        particleSystems = new ParticleSystem[transform.childCount];

        int index = 0;
        foreach (Transform child in transform) 
        {
            particleSystems[index] = child.GetComponent<ParticleSystem>();
            index++;
        }
        // Set in Awake so other scripts' Start methods can already use the instance.
        instance = this;
        particlesStarted = new List<ParticleSystem>();
    }

    public void EmitParticles(ParticleSystem particles, Vector3 inputPos, Quaternion inputRot, float lifeTime) {
        if(lifeTime > 0)
        {
            // A positive lifetime is written to the template and not restored, so later emits of
            // that template keep it.
            particles.startLifetime = lifeTime;
        }
        
        // Includes the root system itself, so the root and all nested systems play on awake in the
        // copy.
        ParticleSystem[] childParticles = particles.gameObject.GetComponentsInChildren<ParticleSystem>();
        for(int i = 0; i < childParticles.Length; i++)
        {
            childParticles[i].playOnAwake = true;
        }
        particles.GetComponent<KillParticle>().kill = true;
        // The copy's rotation is the template's own rotation followed by the requested one.
        Instantiate(particles, inputPos, particles.transform.rotation * inputRot);
        particles.GetComponent<KillParticle>().kill = false;
        for(int i = 0; i < childParticles.Length; i++)
        {
            childParticles[i].playOnAwake = false;
        }
    }
    public void EmitParticles(ParticleSystem particles)
    {
        Vector3 inputPos = particles.transform.position;
        EmitParticles(particles, inputPos, Quaternion.identity, -1);
    }
    public void EmitParticles(string particlesName, Vector3 inputPos)
    {
        EmitParticles(particlesName, inputPos, Quaternion.identity);
    }
    /// <summary>
    /// An unknown name matches no template and nothing is emitted.
    /// </summary>
    public void EmitParticles(string particlesName, Vector3 inputPos, Quaternion inputRot, float life = -1)
    {
        for(int i = 0; i < particleSystems.Length; i++)
        {
            if(particleSystems[i].gameObject.name == particlesName)
            {
                EmitParticles(particleSystems[i], inputPos, inputRot, life);
                break;
            }
        }
    }
    public void EmitParticles(string particlesName)
    {
        for(int i = 0; i < particleSystems.Length; i++)
        {
            if(particleSystems[i].gameObject.name == particlesName)
            {
                EmitParticles(particleSystems[i]);
                break;
            }
        }
    }

    //StartPlaying
    public ParticleSystem StartPlaying(string particlesName, Vector3 inputPos)
    {
        for(int i = 0; i < particleSystems.Length; i++)
        {
            if(particleSystems[i].gameObject.name == particlesName)
            {
                return StartPlaying(particleSystems[i], inputPos);
            }
        }
        // Only this overload logs a warning for an unknown name. The one without a position
        // returns null silently.
        Debug.LogWarning("Did not find " + particlesName);
        return null;
    }
    public ParticleSystem StartPlaying(string particlesName)
    {
        for(int i = 0; i < particleSystems.Length; i++)
        {
            if(particleSystems[i].gameObject.name == particlesName)
            {
                return StartPlaying(particleSystems[i]);
            }
        }
        return null;
    }
    public ParticleSystem StartPlaying(ParticleSystem particles, Vector3 inputPos)
    {
        // Unity names the copy after the template with "(Clone)" appended, which is why
        // StopPlaying matches names with Contains.
        ParticleSystem ps = Instantiate(particles, inputPos, particles.transform.rotation) as ParticleSystem;
        particlesStarted.Add(ps);
        ps.transform.position = inputPos;
        ps.Play();
        return ps;
    }
    public ParticleSystem StartPlaying(ParticleSystem particles)
    {
        Vector3 inputPos = particles.transform.position;
        return StartPlaying(particles, inputPos);
    }
    //StopPlaying
    public void StopPlaying(string particlesName, Vector3 inputPos)
    {
        for(int i = 0; i < particlesStarted.Count; i++)
        {
            if(particlesStarted[i] == null)
                continue;//The object has already been destroyed
            // Stops only the first tracked copy whose name contains the given name and that lies
            // within 0.1 units of the given position.
            if(particlesStarted[i].gameObject.name.Contains(particlesName) &&
               Vector3.Distance(particlesStarted[i].transform.position, inputPos) < 0.1f)
            {
                StopPlaying(particlesStarted[i]);
                break;
            }
        }
    }
    /// <summary>
    /// The index argument is ignored. After the clear, instance is null, so any later use through
    /// instance fails until an Awake runs again.
    /// </summary>
    public static void StopPlayingAll(int index)//So I can play with the function pointer in a delegate without making new functions all the time
    {
        if(instance != null)
        {
            for(int i = 0; i < instance.particlesStarted.Count; i++)
            {
                if(instance.particlesStarted[i] != null)
                {
                    instance.particlesStarted[i].Stop();
                    Destroy(instance.particlesStarted[i].gameObject);
                }
            }
            instance.particlesStarted.Clear();
            instance = null;
        }
    }
    /// <summary>
    /// Removes the first matching entry from the list, then stops and destroys the system whether
    /// or not it was tracked.
    /// </summary>
    public void StopPlaying(ParticleSystem particles)
    {
        if(particles == null)
            return;
        for(int i = 0; i < particlesStarted.Count; i++)
        {
            if(particlesStarted[i] == particles)
            {
                particlesStarted.RemoveAt(i);
                break;
            }
        }
        particles.Stop();
        Destroy(particles.gameObject);
    }
}
