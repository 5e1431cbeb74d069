/*
 * Waits one frame, then gives every rigidbody within 10 × multiplier of the explosion a single
 * impulse. The multiplier is read from the `ParticleSystemMultiplier` component on the same
 * object, and that component must be present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace UnityStandardAssets.Effects
{
    public class ExplosionPhysicsForce : MonoBehaviour
    {
        public float explosionForce = 4;

        private IEnumerator Start()
        {
            // wait one frame because some explosions instantiate debris which should then
            // be pushed by physics force
            yield return null;

            float multiplier = GetComponent<ParticleSystemMultiplier>().multiplier;
            var r = 10f * multiplier;
            var cols = Physics.OverlapSphere(transform.position, r);
            var rigidbodies = new List<Rigidbody>();
            foreach (Collider col in cols)
            {
                // Several colliders can share one rigidbody, so a list makes sure each body is
                // pushed only once.
                if (col.attachedRigidbody != null && !rigidbodies.Contains(col.attachedRigidbody))
                {
                    rigidbodies.Add(col.attachedRigidbody);
                }
            }
            foreach (Rigidbody rb in rigidbodies)
            {
                // The upward modifier scales with the multiplier too, so bigger explosions lift
                // objects more.
                rb.AddExplosionForce(explosionForce * multiplier, transform.position, r, 1.0f * multiplier, ForceMode.Impulse);
            }
        }
    }
}
