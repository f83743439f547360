/*
 * Finds its Button in Reset and hooks Click in Start. Click has an empty body.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sydelio.SwordMan.UI
{
    public class AchievementTest : MonoBehaviour
    {
        public Button btn;
        private void Reset()
        {
            btn = transform.GetComponent<Button>();
        }
        // Start is called before the first frame update
        void Start()
        {
            btn.onClick.AddListener(Click);
        }

        private void Click()
        {
        }
    }
}
