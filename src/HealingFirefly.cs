/*
 * Waits 0.2 seconds after Start, then tweens toward the player's HP bar over 0.3 seconds, or does
 * nothing if the bar is missing.
 */
using DG.Tweening;
using UnityEngine;

public class HealingFirefly : MonoBehaviour
    {
        private void Start()
        {
            Invoke(nameof(MoveToHPBar), 0.2f);
        }

        private void MoveToHPBar()
        {
            if (GameManager.Instance.playerController._hpBar == null)
            {
                return;
            }
            var heartPos = GameManager.Instance.playerController._hpBar.transform.Find("total");
            Vector3 localPos;
            // The "total" child's position is converted to a screen point, using a null camera for
            // overlay canvases as RectTransformUtility expects and the canvas camera otherwise.
            // That point is projected back onto the rect's plane through the main camera, giving a
            // world target for DOMove.
            RectTransformUtility.ScreenPointToWorldPointInRectangle(heartPos.rectTransform(),
            RectTransformUtility.WorldToScreenPoint(heartPos.GetComponentInParent<Canvas>().renderMode == RenderMode.ScreenSpaceOverlay ? null : heartPos.GetComponentInParent<Canvas>().worldCamera, heartPos.position), GameManager.Instance.MainCamera, out localPos);
            transform.DOMove(localPos, 0.3f).OnComplete((() =>
            {
            }));
        }
    }
