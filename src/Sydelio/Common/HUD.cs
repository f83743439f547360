/*
 * Keeps a stack of frames. Show puts a frame on top (hiding or pausing the one below), a hidden
 * frame leaves the stack and the frame below resumes, and the back key or a tap on the background
 * goes back from the top frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Sydelio.Common
{
    public class HUD : MonoBehaviour
    {
        [SerializeField] private Button background;

        private readonly List<MonoFrame> frames = new List<MonoFrame>();
        private static HUD wentBack;

        public MonoFrame CurrentFrame { get { return frames.Count > 0 ? frames[frames.Count - 1] : null; } }

        /// <summary>True when this HUD handled the back key in the current frame.</summary>
        public bool Updated { get; private set; }

        private void Awake()
        {
            if (background != null)
            {
                background.onClick.AddListener(OnBackgroundTapped);
            }

            OnAwake();
        }

        private void Update()
        {
            OnUpdate();
            Updated = false;
            Back();
        }

        /// <summary>The back key goes back from the top frame only: once one HUD (the popups', updated first) went back, the others keep theirs.</summary>
        private void Back()
        {
            if (Input.GetKeyUp(KeyCode.Escape) && CurrentFrame != null && (wentBack == null || !wentBack.Updated))
            {
                wentBack = this;
                CurrentFrame.Back();
                Updated = true;
            }
        }

        protected virtual void OnAwake()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        public virtual void Show(MonoFrame frame, object data = null, bool animated = true, bool dismissCurrent = true, bool pauseCurrent = true)
        {
            var current = CurrentFrame;
            frames.Remove(frame);
            if (current != null && current != frame && dismissCurrent)
            {
                frames.Remove(current);
                current.gameObject.SetActive(false);
            }

            frame.HUD = this;
            frames.Add(frame);
            ShowBackground(true);
            frame.Show(data, animated);
        }

        public virtual void OnHide(MonoFrame frame)
        {
            var wasTop = frame == CurrentFrame;
            if (!frames.Remove(frame))
            {
                return;
            }

            if (wasTop && CurrentFrame != null)
            {
                CurrentFrame.Resume(true);
            }

            ShowBackground(frames.Count > 0);
        }

        public bool Contains<T>(T frame) where T : MonoFrame
        {
            return frames.Contains(frame);
        }

        public void ShowBackground(bool show)
        {
            if (background != null)
            {
                background.gameObject.SetActive(show);
            }
        }

        /// <summary>Hides every frame of the stack, top first; a frame that one of them shows while hiding stays.</summary>
        public void HideAll()
        {
            var shown = frames.ToArray();
            frames.Clear();
            for (var i = shown.Length - 1; i >= 0; i--)
            {
                if (!frames.Contains(shown[i]))
                {
                    shown[i].Hide(false);
                }
            }

            ShowBackground(frames.Count > 0);
        }

        private void OnBackgroundTapped()
        {
            if (CurrentFrame != null && CurrentFrame.tapGroundToHide)
            {
                CurrentFrame.Back();
            }
        }
    }
}
