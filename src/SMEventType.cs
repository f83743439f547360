/// <summary>
/// Event kinds, where Normal is 0 and Halloween is 1.
/// </summary>
public enum SMEventType
{
    Normal = 0,
    Halloween = 1
}
