/// <summary>
/// Something a scene transition waits for; whoever owns it sets Complete when it is done.
/// </summary>
public class WaitObject
{
	public bool Complete = false;
}
