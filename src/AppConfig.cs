/// <summary>
/// Build and run settings of the client. Plain values, read at startup and by the debug screens.
/// gameServer is the base URL that endpoints ("/Login", ...) are appended to; it has no default
/// and is set by whoever starts the game.
/// </summary>
public static class AppConfig
{
	public static string clientVersion = "1.0.0";
	public static string buildDate = "local";
	public static string buildHash = "local";
	public static string specName = "android";
	public static string ndkVersion = "1";

	public static string appId = "local-app";
	public static string oauthKey = "local-key";
	public static string oauthKeySecret = "local-secret";
	public static Ixdalor.ServerEnvironment ixdalorEnvironment = Ixdalor.ServerEnvironment.Sandbox;

	public static string gameServer = null;

	/// <summary>
	/// Scene used for a _NULL scene and when there is no history to pop to.
	/// </summary>
	public static SceneRegistry.Scene defaultScene = SceneRegistry.Scene.MainMenu;
	public static bool enableFPS = false;
	public static bool allowDebugPanel = true;
}
