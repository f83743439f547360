/// <summary>
/// Material kinds numbered from 0 in the order S, A, B, C, P.
/// </summary>
public enum MaterialType
{
    S,
    A,
    B,
    C,
    P
}
