/// <summary>
/// Enemy rank: ENERMY is another name for NORMAL, both value 0, and MINIBOSS is 1.
/// </summary>
public enum EnemyType
{
    NORMAL = 0,
    ENERMY = NORMAL,
    MINIBOSS = 1
}
