/*
 * Holds the motion state of one pooled particle. Initialize reuses an instance by overwriting
 * every field, restarting its clock and picking a random starting rotation. Update then moves it
 * forward each frame until Active turns false.
 */
using Microsoft.Xna.Framework;

namespace SOLDEVIO
{
    /// <summary>
    /// One pooled particle of a ParticleSystem. It is active while TimeSinceStart is below its
    /// Lifetime, so a fresh particle is inactive.
    /// </summary>
    public class Particle
    {
        public Vector2 Position;
        public Vector2 Velocity;
        public Vector2 Acceleration;
        public float Rotation;
        public float RotationSpeed;

        private float lifetime;
        private float timeSinceStart;
        private float scale;

        public float Lifetime
        {
            get { return lifetime; }
            set { lifetime = value; }
        }

        public float TimeSinceStart
        {
            get { return timeSinceStart; }
            set { timeSinceStart = value; }
        }

        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        /// <summary>
        /// With a lifetime of 0 or less, the particle is inactive even right after Initialize,
        /// because 0 &lt; 0 is false.
        /// </summary>
        public bool Active
        {
            get { return timeSinceStart < lifetime; }
        }

        public void Initialize(Vector2 position, Vector2 velocity, Vector2 acceleration, float lifetime, float scale, float rotationSpeed)
        {
            Position = position;
            Velocity = velocity;
            Acceleration = acceleration;
            this.lifetime = lifetime;
            this.scale = scale;
            RotationSpeed = rotationSpeed;

            timeSinceStart = 0.0f;
            Rotation = ParticleSystem.RandomBetween(0, MathHelper.TwoPi);
        }

        /// <summary>
        /// Advances the particle by dt seconds.
        /// </summary>
        public void Update(float dt)
        {
            // Velocity is updated before position, so the position step uses the new velocity. For
            // example, with dt 0.5, acceleration (0, 2) and zero velocity, velocity becomes (0, 1)
            // and position moves by (0, 0.5).
            Velocity += Acceleration * dt;
            Position += Velocity * dt;
            Rotation += RotationSpeed * dt;
            timeSinceStart += dt;
        }
    }
}
