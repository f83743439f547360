// Stand-in for UniRx: MainThreadDispatcher — micro-coroutines, one step a frame on EngineHost.OnFrame (they yield null only).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public static class MainThreadDispatcher
    {
        private static readonly List<KeyValuePair<IEnumerator, int>> routines = new List<KeyValuePair<IEnumerator, int>>();

        static MainThreadDispatcher()
        {
            EngineHost.OnFrame += Step;
            EngineHost.Resetting += routines.Clear;
        }

        // The first step runs on the next frame.
        public static void StartUpdateMicroCoroutine(IEnumerator routine)
        {
            routines.Add(new KeyValuePair<IEnumerator, int>(routine, Time.frameCount));
        }

        private static void Step()
        {
            foreach (KeyValuePair<IEnumerator, int> routine in routines.ToArray())
            {
                if (routine.Value == Time.frameCount)
                {
                    continue;
                }

                bool running;
                try
                {
                    running = routine.Key.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    running = false;
                }

                if (!running)
                {
                    routines.Remove(routine);
                }
            }
        }
    }
}
