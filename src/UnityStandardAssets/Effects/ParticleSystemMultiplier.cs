using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class ParticleSystemMultiplier : MonoBehaviour
    {
        // a simple script to scale the size, speed and lifetime of a particle system
        public float multiplier = 1;
        // Use this for initialization
        void Start()
        {
            var systems = GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem system in systems)
            {
                ParticleSystem.MainModule main = system.main;
                main.startSizeMultiplier *= multiplier;
                main.startSpeedMultiplier *= multiplier;
                // Lifetime scales by the midpoint between multiplier and 1, so a multiplier of 3
                // gives 2 times the lifetime.
                main.startLifetimeMultiplier *= Mathf.Lerp(multiplier, 1,0.5f);
                // Clearing and replaying applies the new values to particles from the start.
                system.Clear();
                system.Play();
            }
        }
    }
}
