// Stand-in for Com.LuisPedroFonseca.ProCamera2D (ProCamera2D): ProCamera2D — the camera's follow settings and size; a state holder, it follows no targets.
using System;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour
    {
        private static ProCamera2D instance;

        public bool FollowHorizontal = true;
        public bool FollowVertical = true;
        public float VerticalFollowSmoothness = 0.15f;
        private float startSize;

        public static ProCamera2D Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<ProCamera2D>();
                    if (instance == null)
                    {
                        throw new InvalidOperationException("ProCamera2D does not exist.");
                    }
                }

                return instance;
            }
        }

        private void Awake()
        {
            instance = this;
            Camera camera = GetComponent<Camera>();
            startSize = camera != null ? camera.orthographicSize : 0f;
        }

        // There are no camera targets to center on; resetSize gives the camera back its first size.
        public void Reset(bool centerOnTargets = true, bool resetSize = true, bool resetExtensions = true)
        {
            if (resetSize)
            {
                UpdateScreenSize(startSize);
            }
        }

        // The size is set at once (no easing: nothing is drawn).
        public void UpdateScreenSize(float newSize, float duration = 0f, EaseType easeType = EaseType.EaseInOut)
        {
            Camera camera = GetComponent<Camera>();
            if (camera != null)
            {
                camera.orthographicSize = newSize;
            }
        }
    }
}
