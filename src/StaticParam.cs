/// <summary>
/// Mutable static app ids, a server endpoint and a revive counter (starting at 0), all shared
/// process-wide.
/// </summary>
public class StaticParam
{
	
	public static string AppAndroidId = "YOUR_ANDROID_APP_ID";
	public static string AppiOSId = "YOUR_IOS_APP_ID";
	public static string ServerAPI = "https://api.game-server.example/sword.php";
	public static int CountRevive;
}
