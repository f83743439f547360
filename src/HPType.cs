/// <summary>
/// An empty enum with no values.
/// </summary>
public enum HPType
{
}
