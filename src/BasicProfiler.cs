using UnityEngine;

public class BasicProfiler : MonoBehaviour
{

	/// <summary>
	/// Equals 1 / (1024 * 1024), converting bytes to megabytes.
	/// </summary>
	private const float BytesToMegaBytes = 0.000000953674316f;

	private float updateInterval;

	private long lastTime;
	private long currentTime;

	private float frames;
	private float currentFPS;

	private float currentTotalAllocatedMemory;

	private GUIStyle fontStyle;

	/// <summary>
	/// Should the FPS be displayed?
	/// </summary>
	private bool showFPS;

	/// <summary>
	/// Set FPS's display format.
	/// </summary>
	private string fpsDisplayFormat = "FPS: {0:F2}";

	/// <summary>
	/// Set memory's display format
	/// </summary>
	private string memDisplayFormat = "MEM: {0:F2}";

	/// <summary>
	/// Just set a bit of defaults
	/// </summary>
	public BasicProfiler()
	{
		// Set in the constructor, since field initialisers and Inspector values may override
		// later.
		showFPS = false;
		updateInterval = 1f;
	}

	void Start()
	{
		fontStyle = new GUIStyle();
		// Disables the component while showFPS is false, so Update and OnGUI stop until it is
		// turned on.
		UpdateDisplay();

		//Create timer
		lastTime = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerMillisecond;
	}

	void Update()
	{
		if (showFPS)
		{
			//Increase frame count
			frames++;

			currentTime = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerMillisecond;
			float updateTime = (currentTime - lastTime) / 1000f;
			// Averages over at least one second; e.g. 58 frames in 1.02 s gives about 56.9 FPS.
			if(updateTime >= 1)
			{

				//Calculate FPS & Memory
				Debug.Log("calculating FPS");
				currentFPS = frames / (updateTime);
				currentTotalAllocatedMemory = ((float)UnityEngine.Profiler.GetTotalAllocatedMemory() * BytesToMegaBytes);

				Debug.Log(string.Format(fpsDisplayFormat, currentFPS));
				lastTime = currentTime;
				//Reset count and timer
				frames = 0;
			}
		}
	}

	void OnGUI()
	{
		if (showFPS)
		{
			//Set Color
			if (currentFPS < 10)
			{
				fontStyle.normal.textColor = Color.red;
			}
			else if (currentFPS < 30)
			{
				fontStyle.normal.textColor = Color.yellow;
			}
			else
			{
				fontStyle.normal.textColor = Color.green;
			}

			//Show FPS
			GUI.Label(new Rect(0, Screen.height - 20, 200, 20),
					  string.Format(fpsDisplayFormat, currentFPS),
					  fontStyle);
		}
	}

	/// <summary>
	/// Update the display when things change
	/// </summary>
	private void UpdateDisplay()
	{
		enabled = ShouldShow();
	}

	/// <summary>
	/// Should we show the GUI?
	/// </summary>
	private bool ShouldShow()
	{
		return showFPS;
	}

	/// <summary>
	/// Set all params at once.
	/// </summary>
	public void SetAllParams( bool showFPS)
	{
		this.showFPS = showFPS;
		UpdateDisplay();
	}

	/// <summary>
	/// Should the FPS be displayed?
	/// </summary>
	public bool ShowFPS
	{
		get
		{
			return showFPS;
		}
		set
		{
			showFPS = value;
			UpdateDisplay();
		}
	}

}
