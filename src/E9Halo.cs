/// <summary>
/// Adds nothing to Enemy9, so it inherits all of its behaviour unchanged.
/// </summary>
public class E9Halo : Enemy9
{
}
