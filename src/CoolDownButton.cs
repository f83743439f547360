/*
 * An attack button's cooldown: StartCoolDown fills its overlay from full to empty over the given
 * seconds, and the button is in cooldown until the fill is gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoolDownButton : MonoBehaviour
{
    [SerializeField] private Image cooldownImage;

    public bool _isInCooldown;

    private float duration;
    private float remaining;

    public void StartCoolDown(float seconds)
    {
        duration = seconds;
        remaining = seconds;
        _isInCooldown = seconds > 0f;
        UpdateFill();
    }

    private void Update()
    {
        if (!_isInCooldown)
        {
            return;
        }

        remaining -= Time.deltaTime;
        _isInCooldown = remaining > 0f;
        UpdateFill();
    }

    private void UpdateFill()
    {
        if (cooldownImage != null)
        {
            cooldownImage.fillAmount = _isInCooldown ? remaining / duration : 0f;
        }
    }
}
