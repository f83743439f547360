/// <summary>
/// Declares no named values, so a variable of this type holds only plain integers and defaults to
/// 0.
/// </summary>
public enum MapPlatformType
{
}
