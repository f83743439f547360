/*
 * Passive that, after a jump, sets _isAffecting and shows a full cooldown indicator, and clears
 * both on landing. Init registers handlers on OnJump and OnGrounded.
 */
using Sydelio.Common;

public class DoubleJumpComponent : PassiveComponentBase
{
  private void HandleJump()
  {
    _isAffecting = true;
    _setFill(1f);
  }

  private void HandleGrounded()
  {
    _isAffecting = false;
    _setFill(0f);
  }

  public override void Init(System.Action<float, float, float, bool> cooldownEffect, System.Action<float> setCooldownAmount)
  {
    base.Init(cooldownEffect, setCooldownAmount);

    CharType = CharacterPassiveType.DoubleJump;
    // Starts at 0, the grounded state.
    setCooldownAmount(0f);

    EventDispatcher.AddListener(EventKey.OnJump, HandleJump);

    EventDispatcher.AddListener(EventKey.OnGrounded, HandleGrounded);
  }

  public override void OnDestroy()
  {
    base.OnDestroy();
    EventDispatcher.RemoveListener(EventKey.OnJump, PrepareDoPassive);
    EventDispatcher.RemoveListener(EventKey.OnGrounded, PrepareDoPassive);
    EventDispatcher.RemoveListener(EventKey.OnJump, HandleJump);
    EventDispatcher.RemoveListener(EventKey.OnGrounded, HandleGrounded);
  }
}
