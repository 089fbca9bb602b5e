/*
 * Keeps the sibling UIToggle in step with AppConfig.enableFPS. Start shows the current flag, and
 * onToggle writes it back and sets BasicProfiler's ShowFPS.
 */
using UnityEngine;

[RequireComponent(typeof(UIToggle))]
public class ShowHideFPSCeckboxController : MonoBehaviour
{
	private UIToggle checkBox;

	private readonly string showFPSKey = "showFPSCounter";

	private void Start()
	{
		checkBox = base.transform.GetComponent<UIToggle>();
		if (checkBox != null)
		{
			checkBox.value = AppConfig.enableFPS;
		}
	}

	public void onToggle()
	{
		if (checkBox != null)
		{
			AppConfig.enableFPS = checkBox.value;
			BasicProfiler instance = Singleton<BasicProfiler>.Instance;
			instance.ShowFPS = checkBox.value;
		}
	}
}
