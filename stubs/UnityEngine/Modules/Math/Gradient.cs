// Stand-in for UnityEngine (Unity engine): Gradient and its colour and alpha keys — kept as set.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Stores clones of the key arrays given to SetKeys, so later edits to the caller's arrays do
    /// not reach it.
    /// </summary>
    [Serializable]
    public class Gradient
    {
        [SerializeField] private GradientColorKey[] m_ColorKeys = new GradientColorKey[0];
        [SerializeField] private GradientAlphaKey[] m_AlphaKeys = new GradientAlphaKey[0];

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            m_ColorKeys = (GradientColorKey[])colorKeys.Clone();
            m_AlphaKeys = (GradientAlphaKey[])alphaKeys.Clone();
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }
}
