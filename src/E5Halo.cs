/// <summary>
/// Adds nothing to Enemy5, so it inherits all of its behaviour unchanged.
/// </summary>
public class E5Halo : Enemy5
{
}
