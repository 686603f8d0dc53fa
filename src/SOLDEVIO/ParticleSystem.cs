using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SOLDEVIO
{
    /// <summary>
    /// Sistema de partículas 2D base; los sistemas concretos heredan de esta clase
    /// y fijan sus constantes en InitializeConstants.
    /// </summary>
    public abstract class ParticleSystem : cMovable2D
    {
        public const int AlphaBlendDrawOrder = 100;
        public const int AdditiveDrawOrder = 200;

        /// <summary>
        /// Random number generator for the particle effects.
        /// </summary>
        private static Random random = new Random();

        private Texture2D texture;
        private Vector2 origin;

        private int howManyEffects;
        private Particle[] particles;
        private Queue<Particle> freeParticles;

        protected int minNumParticles;
        protected int maxNumParticles;
        protected string textureFilename;
        protected float minInitialSpeed;
        protected float maxInitialSpeed;
        protected float minAcceleration;
        protected float maxAcceleration;
        protected float minRotationSpeed;
        protected float maxRotationSpeed;
        protected float minLifetime;
        protected float maxLifetime;
        protected float minScale;
        protected float maxScale;
        protected BlendState spriteBlendMode;

        public int FreeParticleCount
        {
            get { return freeParticles.Count; }
        }

        /// <summary>
        /// Initialize and LoadContent run from this base constructor, before the subclass
        /// constructor body. The constants must therefore be set in InitializeConstants, not in
        /// subclass constructor code.
        /// </summary>
        protected ParticleSystem(cBase baseVariable, int howManyEffects)
            : base(baseVariable, cGenericMovable.MAX_RQG, "Particle_")
        {

            this.howManyEffects = howManyEffects;

            Initialize();
            LoadContent();
        }

        public void Initialize()
        {
            InitializeConstants();

            // The pool is fixed at howManyEffects × maxNumParticles. For example, 3 effects with
            // up to 20 particles each give 60 particles. The pool never grows.
            particles = new Particle[howManyEffects * maxNumParticles];
            freeParticles = new Queue<Particle>(howManyEffects * maxNumParticles);

            for (int i = 0; i < particles.Length; i++)
            {
                particles[i] = new Particle();
                freeParticles.Enqueue(particles[i]);
            }
        }

        protected virtual void InitializeConstants() { }

        /// <summary>
        /// Loads the particle texture set by InitializeConstants.
        /// </summary>
        protected void LoadContent()
        {
            if (string.IsNullOrEmpty(textureFilename))
            {
                // Thrown when InitializeConstants left textureFilename null or empty.
                string message = "textureFilename wasn't set properly, so the " + "particle system doesn't know what texture to load. Make " + "sure your particle system's InitializeConstants function " + "properly sets textureFilename.";

                throw new InvalidOperationException(message);
            }


            texture = dBase.ContentManager.Load<Texture2D>(textureFilename);

            // The origin is the texture centre, using integer division. A 33×17 texture gives (16,
            // 8).
            origin.X = texture.Width / 2;
            origin.Y = texture.Height / 2;
        }

        /// <summary>
        /// Shared random number generator.
        /// </summary>
        public static System.Random Random { get { return random; } }

        /// <summary>
        /// Generates a random float in the range [min,max]
        /// </summary>
        public static float RandomBetween(float min, float max)
        {
            // Scales NextDouble into the range. For example, min 2, max 6 and a draw of 0.5 give
            // 4.
            return min + (float)random.NextDouble() * (max - min);
        }

        /// <summary>
        /// Adds a new particle effect with particles in position 'where'.
        /// </summary>
        public void AddParticles(Vector2 where)
        {
            // The upper bound of Random.Next is exclusive. For example, min 10 and max 20 give 10
            // to 19 particles.
            int numParticles =
                Random.Next(minNumParticles, maxNumParticles);

            // Stops early when the pool runs out, so an effect can get fewer particles than drawn,
            // or none at all.
            for (int i = 0; i < numParticles && freeParticles.Count > 0; i++)
            {
                // grab a particle from the freeParticles queue, and Initialize it.
                Particle p = freeParticles.Dequeue();
                InitializeParticle(p, where);
            }
        }

        /// <summary>
        /// Initializes a particle with random direction, speed, acceleration, lifetime,
        /// scale and rotation speed; override to customize the particle system.
        /// </summary>
        /// <param name="p"></param>
        /// <param name="where"></param>
        protected virtual void InitializeParticle(Particle p, Vector2 where)
        {
            // Pos Dir/Vel.
            Vector2 direction = PickRandomDirection();
            float velocity = RandomBetween(minInitialSpeed, maxInitialSpeed);

            // vel increase Acc.
            float acceleration = RandomBetween(minAcceleration, maxAcceleration);

            // How long to execute.
            float lifetime = RandomBetween(minLifetime, maxLifetime);

            // Scale.
            float scale = RandomBetween(minScale, maxScale);

            // Rot.
            float rotationSpeed = RandomBetween(minRotationSpeed, maxRotationSpeed);

            // Velocity and acceleration share one direction, so particles move in straight lines.
            p.Initialize(where, velocity * direction, acceleration * direction, lifetime, scale, rotationSpeed);
        }

        /// <summary>
        /// Return a random unit-length 2d vector representing a direction for the
        /// effect to travel in. This implementation results in random directions,
        /// but you can override it to pick a different distribution.
        /// </summary>
        protected virtual Vector2 PickRandomDirection()
        {
            // A uniform angle gives a unit vector. For example, an angle of π/2 gives (0, 1).
            float angle = RandomBetween(0, MathHelper.TwoPi);
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        /// <summary>
        /// Update all particles and release any that are expired back to the queue.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            foreach (Particle p in particles)
            {
                if (!p.Active)
                    continue;

                p.Update(dt);

                // If you just updated the particle and it is now inactive, it just died, so re-enqueue it.
                if (!p.Active)
                    freeParticles.Enqueue(p);
            }
        }

        #region aunnoexistemodificar

        public virtual void UpdateIA() { }

        public override void Draw(cGenericMovable.cDrawMode mode, Effect effect)
        {
            foreach (Particle particle in particles)
            {
                System.Console.WriteLine("aqui");
                if (!particle.Active)
                    continue;

                float normalizedLifetime = particle.TimeSinceStart / particle.Lifetime;

                // scaleFactor & alpha are designed to ramp up to 1 and then back
                // down to 0 over the course of the particle's lifetime.
                float scaleFactor = 4 * normalizedLifetime * (1 - normalizedLifetime);
                Color color = new Color(new Vector4(1, 1, 1,scaleFactor));
                float scale = particle.Scale;
            }
        }

        #endregion //noexistemodificar
    }
}
