/// <summary>
/// Adds nothing to Enemy7, so it inherits all of its behaviour unchanged.
/// </summary>
public class E7Halo : Enemy7
{
}
