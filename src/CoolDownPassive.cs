/*
 * One passive icon in battle, with its cooldown overlay; while isAffecting the icon stays lit.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoolDownPassive : MonoBehaviour
{
    [SerializeField]
    private Image _icon;

    [SerializeField]
    private Image _fill;

    [SerializeField]
    private Color _coolDownColor = Color.gray;

    private float _duration;

    private float _time;

    private float _fromFill;

    private float _toFill;

    private bool _isRunning;

    public void Setup(bool active)
    {
        _isRunning = false;
        gameObject.SetActive(active);
    }

    public void SetImage(Sprite sprite)
    {
        _icon.sprite = sprite;
    }

    /// <summary>
    /// Animates the fill from fromFill to toFill over duration seconds. The icon is white while
    /// isAffecting and otherwise takes the cooldown tint until the run ends.
    /// </summary>
    public void StartCoolDown(float duration, float fromFill, float toFill, bool isAffecting)
    {
        _duration = duration;
        _time = 0f;
        _fromFill = fromFill;
        _toFill = toFill;
        _isRunning = true;
        _icon.color = isAffecting ? Color.white : _coolDownColor;
        _fill.fillAmount = fromFill;
    }

    /// <summary>
    /// Stops any running animation, lights the icon and sets the fill at once.
    /// </summary>
    public void SetFillAmout(float amount)
    {
        _isRunning = false;
        _icon.color = Color.white;
        _fill.fillAmount = amount;
    }

    private void Update()
    {
        if (!_isRunning) return;

        _time += Time.deltaTime;
        // The Lerp clamps the ratio at 1, so the fill stops at toFill. A zero or negative duration
        // jumps straight to toFill on the first frame and ends the run.
        _fill.fillAmount = Mathf.Lerp(_fromFill, _toFill, _duration > 0f ? _time / _duration : 1f);
        if (_time >= _duration)
        {
            _isRunning = false;
            _icon.color = Color.white;
        }
    }
}
