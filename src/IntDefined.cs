/// <summary>
/// Caps inventory stacks at 20 per slot as a compile-time constant.
/// </summary>
public class IntDefined
{
	public const int INVENTORY_MAX_PER_SLOT = 20;
}
