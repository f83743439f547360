/// <summary>
/// Map decoration kinds. The only named value is DecoBackObj, which is 0.
/// </summary>
public enum MapDecoType
{
    DecoBackObj
}
