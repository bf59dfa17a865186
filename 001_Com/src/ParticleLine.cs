/*
 * Draws a polyline either through a line renderer (SetPoints) or as evenly spaced particles
 * (SetPoints1). The particle path splits each segment into pieces about particleInterval long. It
 * writes one particle at the start of each piece plus one at the final point, then hands the
 * filled part of a resolution-sized buffer to the particle system. The buffer is created on first
 * use, so resolution is read only once.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleLine : MonoBehaviour {
    public LineRenderer lineRenderer;
    public ParticleSystem particleSystem;
    ParticleSystem.Particle[] particles;

    public int resolution = 50;
    public float size = 0.1f;
    public Color color = Color.white;
    public float particleInterval = 1f;

    void Initialize() {
        particles = new ParticleSystem.Particle[resolution];
    }

    public void SetPoints(IList<Vector3> points) {
        lineRenderer.SetVertexCount(points.Count);
        for(int i = 0; i < points.Count; i++) {
            lineRenderer.SetPosition(i, points[i]);
        }
    }

    public void SetPoints1(IList<Vector3> points) {
        // Fewer than two points give no segment, so all particles are cleared.
        if(points == null || points.Count <= 1) {
            particleSystem.SetParticles(null, 0);
            return;
        }

        if(particles == null)
            Initialize();

        int index = 0;
        for(int i = 0; i < points.Count - 1; i++) {
            Vector3 delta = points[i + 1] - points[i];
            Vector3 direction = delta.normalized;
            float length = delta.magnitude;
            // Each segment gets at least one particle, e.g. length 3.4 with interval 1 gives 3
            // particles about 1.13 apart.
            int totalParticles = Mathf.Max(1, Mathf.RoundToInt(length / particleInterval));
            float lengthPerParticle = length / totalParticles;

            for(int j = 0; j < totalParticles; j++) {
                // Since j starts at 0, a segment's end point is drawn as the next segment's start,
                // or as the final point below.
                Vector3 particlePosition = points[i] + direction * j * lengthPerParticle;
                SetParticle(index, particlePosition);
                index++;
            }
        }

        SetParticle(index, points[points.Count - 1]);
        // Particles past the resolution limit are dropped by SetParticle, so the count passed is
        // held to the array.
        particleSystem.SetParticles(particles, Mathf.Min(index + 1, particles.Length));
    }

    void SetParticle(int index, Vector3 position) {
        if(index < 0 || index >= particles.Length)
            return;
        // Particle is a struct, so it is copied out, changed and then written back.
        ParticleSystem.Particle particle = particles[index];
        particle.position = position;
        particle.startSize = size;
        particle.startColor = color;
        particles[index] = particle;
    }
}
