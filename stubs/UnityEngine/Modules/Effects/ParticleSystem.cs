// Stand-in for UnityEngine (Unity engine): ParticleSystem — emits nothing; keeps its play state and module settings.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Play, Stop and Pause only flip flags on this system and its child systems. Modules are
    /// struct views that write straight to the system's fields.
    /// </summary>
    public class ParticleSystem : Component
    {
        [SerializeField] private MinMaxGradient m_StartColor = Color.white;
        [SerializeField] private bool m_ColorOverLifetimeEnabled;
        [SerializeField] private MinMaxGradient m_ColorOverLifetime = Color.white;
        private bool playing;
        private bool paused;

        /// <summary>
        /// Stays true until Stop or Pause, unlike Unity, where a non-looping system stops playing
        /// by itself once its duration ends and its particles die.
        /// </summary>
        public bool isPlaying
        {
            get { return playing; }
        }

        public bool isStopped
        {
            get { return !playing && !paused; }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public ColorOverLifetimeModule colorOverLifetime
        {
            get { return new ColorOverLifetimeModule(this); }
        }

        // As Unity, these act on the child particle systems too.
        public void Play()
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
            {
                system.playing = true;
                system.paused = false;
            }
        }

        public void Stop()
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
            {
                system.playing = false;
                system.paused = false;
            }
        }

        public void Pause()
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
            {
                if (system.playing)
                {
                    system.playing = false;
                    system.paused = true;
                }
            }
        }

        // A module is a view of its particle system: setting a copy's property changes the system.
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxGradient startColor
            {
                get { return system.m_StartColor; }
                set { system.m_StartColor = value; }
            }
        }

        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem system;

            internal ColorOverLifetimeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.m_ColorOverLifetimeEnabled; }
                set { system.m_ColorOverLifetimeEnabled = value; }
            }

            public MinMaxGradient color
            {
                get { return system.m_ColorOverLifetime; }
                set { system.m_ColorOverLifetime = value; }
            }
        }

        // A constant colour or a gradient.
        [Serializable]
        public struct MinMaxGradient
        {
            [SerializeField] private Color m_Color;
            [SerializeField] private Gradient m_Gradient;

            public MinMaxGradient(Color color)
            {
                m_Color = color;
                m_Gradient = null;
            }

            public MinMaxGradient(Gradient gradient)
            {
                m_Color = Color.white;
                m_Gradient = gradient;
            }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }

            public static implicit operator MinMaxGradient(Gradient gradient)
            {
                return new MinMaxGradient(gradient);
            }
        }
    }
}
