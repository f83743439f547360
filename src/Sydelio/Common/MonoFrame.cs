/*
 * A panel or popup that a HUD shows and hides. Show activates it with its data; Hide deactivates it
 * and tells its HUD, which resumes the frame below; a frame cloned from a prefab (IsInstance) is
 * destroyed when hidden. The close button goes back.
 */
using UnityEngine;

namespace Sydelio.Common
{
    public class MonoFrame : MonoBehaviour
    {
        public ButtonBase closeButton;
        public bool tapGroundToHide;

        public bool IsInstance { get; set; }
        public bool IsActive { get { return gameObject.activeSelf; } }
        public HUD HUD { get; set; }

        protected virtual void Start()
        {
            if (closeButton != null)
            {
                closeButton.onClick.AddListener(() => Back());
            }
        }

        public virtual void Show(object data = null, bool animated = true)
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide(bool animated = true)
        {
            gameObject.SetActive(false);
            if (HUD != null)
            {
                HUD.OnHide(this);
            }

            if (IsInstance)
            {
                Destroy(gameObject);
            }
        }

        public virtual void Back(bool animate = true)
        {
            Hide(animate);
        }

        public virtual void Resume(bool animated)
        {
        }
    }
}
