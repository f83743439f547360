/// <summary>
/// Holds two backend endpoint addresses as compile-time string constants.
/// </summary>
public class URLDefined
{	
	public const string GIFTCODE = "https://v2.game-backend.example/api/swordman/giftcode";
	public const string Trigger = "https://v2.game-backend.example/api/swordman/trigger";
}
