/*
 * Shows up to a fixed number of star images for an achievement's tier count. Active stars mark
 * completed tiers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sydelio.SwordMan.UI
{
    public class AchievementStarGroup : MonoBehaviour
    {
        [SerializeField] private Image[] _arrayStar;
        [SerializeField] private Sprite _activeStar;
        [SerializeField] private Sprite _inactiveStar;

        void Start()
        {

        }

        void Update()
        {

        }

        /// <summary>
        /// Shows the first total images, lighting the first amount of them and hiding the rest. For
        /// example, amount 2 and total 3 with five images gives two active stars, one inactive star
        /// and two hidden. Amount is capped at total, and an empty array does nothing.
        /// </summary>
        public void SetStar(int amount, int total)
        {
            if (_arrayStar == null || _arrayStar.Length == 0)
                return;
            if (amount > total)
                amount = total;
            for (int i = 0; i < _arrayStar.Length; i++)
            {
                if (i > total - 1)
                {
                    _arrayStar[i].gameObject.SetActive(false);
                }
                else
                {
                    _arrayStar[i].gameObject.SetActive(true);
                    _arrayStar[i].sprite = i > amount - 1 ? _inactiveStar : _activeStar;
                }
            }
        }
    }
}
