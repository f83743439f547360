/// <summary>
/// Adds nothing to Enemy4, so it inherits all of its behaviour unchanged.
/// </summary>
public class E4Halo : Enemy4
{
}
