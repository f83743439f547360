/// <summary>
/// Player states for running, idling, jumping up or down, landing and attacking.
/// </summary>
public enum PlayerActionState
{
    RUNNING,
    IDLING,
    JUMPINGUP,
    JUMPINGDOWN,
    LANDING,
    ATTACKING
}
