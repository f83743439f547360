/// <summary>
/// States a Boss records through SetState; GoDie sets DEAD once.
/// </summary>
public enum BossState
{
    RUNNING,
    ATTACKING,
    IDLE,
    HIT,
    DEAD
}
