/*
 * Passive that, after a jump, sets _isAffecting and shows a full cooldown indicator, and clears
 * both on landing. Init registers anonymous handlers on OnJump and OnGrounded.
 */
using Sydelio.Common;

public class DoubleJumpComponent : PassiveComponentBase
{
  public override void Init(System.Action<float, float, float, bool> cooldownEffect, System.Action<float> setCooldownAmount)
  {
    base.Init(cooldownEffect, setCooldownAmount);

    CharType = CharacterPassiveType.DoubleJump;
    // Starts at 0, the grounded state.
    setCooldownAmount(0f);

    EventDispatcher.AddListener(EventKey.OnJump, () =>
    {
      _isAffecting = true;
      setCooldownAmount(1f);
    });

    EventDispatcher.AddListener(EventKey.OnGrounded, () =>
    {
      _isAffecting = false;
      setCooldownAmount(0f);
    });
  }

  public override void OnDestroy()
  {
    base.OnDestroy();
    EventDispatcher.RemoveListener(EventKey.OnJump, PrepareDoPassive);
    EventDispatcher.RemoveListener(EventKey.OnGrounded, PrepareDoPassive);
  }
}
