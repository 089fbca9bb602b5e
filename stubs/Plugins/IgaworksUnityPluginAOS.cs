// Stand-in for the Igaworks ad and analytics plugin for Android: logs what it is given.
public static class IgaworksUnityPluginAOS
{
	public static void InitPlugin()
	{
		UnityEngine.Debug.Log("Igaworks: InitPlugin");
	}

	public static class Common
	{
		public static void startApplication()
		{
			UnityEngine.Debug.Log("Igaworks: startApplication");
		}
	}
}
