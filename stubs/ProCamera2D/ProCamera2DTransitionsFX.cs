// Stand-in for Com.LuisPedroFonseca.ProCamera2D (ProCamera2D): ProCamera2DTransitionsFX — the screen transition effect; drawing only, so entering and exiting change nothing here.
using System;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DTransitionsFX : MonoBehaviour
    {
        private static ProCamera2DTransitionsFX instance;

        public static ProCamera2DTransitionsFX Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<ProCamera2DTransitionsFX>();
                    if (instance == null)
                    {
                        throw new InvalidOperationException("ProCamera2D does not have a TransitionFX extension.");
                    }
                }

                return instance;
            }
        }

        private void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// The library animates this over a set duration; here it returns at once.
        /// </summary>
        public void TransitionEnter()
        {
        }

        public void TransitionExit()
        {
        }
    }
}
