/*
 * Base for tweens that drive one shader property on the material of the first Renderer in this
 * object or its children. Begin stores a start time. On each Update, Tick turns the elapsed time
 * into a 0–1 fraction for the subclass's Process, and once Duration has passed it applies the end
 * value, stops and calls OnComplete. Reading TweenMaterial makes Unity instance the material,
 * which OnDestroy then destroys.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class MaterialTweener : MonoBehaviour
{
	public string PropertyName;
	public float Duration;
	public System.Action OnComplete;	
	public bool RunOnStart;
	
	private float startTime;
	private float lastTime;
	private bool running;
	private bool complete;
	private bool isMaterialInstanced;
	
	private Renderer attachedRenderer;
	private Dictionary<string, object> extraData;
	
	private bool playForward = true;

	public MaterialTweener() : base()
	{
		extraData = new Dictionary<string, object>();
		Reset();
		isMaterialInstanced = false;
	}

	void Start()
	{
		if(RunOnStart)
		{
			ApplyFirst();
			Begin();
		}
	}

	void Update()
	{
		Tick();
	}

	public void Reset()
	{
		running = false;
		complete = false;
	}

	private void Tick()
	{
		if(running)
		{				
			float timeElapsed;
			float percent;
			// Real time since startup, so Time.timeScale has no effect and the tween keeps running
			// while the game is paused.
			float curTime = Time.realtimeSinceStartup;
			
			timeElapsed = curTime - startTime;
			percent = timeElapsed / Duration;
			if(!playForward)
			{
				timeElapsed = Duration - timeElapsed;
				percent = 1 - percent;
			}
			
			// Tween if not finished
			if(curTime - startTime < Duration)
			{
				// Tween progressing
				Process(timeElapsed, percent);
			}
			else
			{
				// Need to Tween but up to end
				float finalTimeDiff = Duration - (lastTime - startTime);
				// Applies the exact end value (1 forward, 0 reversed) if the last tick fell short
				// of Duration; with Duration 0 this test fails, and the tween completes without
				// any Process call.
				if(finalTimeDiff > 0)
				{
					if(playForward)
					{
						Process(Duration, 1f);	
					}	
					else
					{
						Process(0, 0);	
					}
				}
				
				// Tween finished
				running = false;
				complete = true;
				if(OnComplete != null)
				{
					OnComplete();				
				}
			}

			lastTime = curTime;
		}
	}
	
	public void Begin()
	{
		startTime = Time.realtimeSinceStartup;
		lastTime = startTime;
		running = true;
	}

	public bool IsRunning()
	{
		return running;
	}

	public bool IsComplete()
	{
		return complete;
	}

	public Material TweenMaterial
	{
		get
		{
			isMaterialInstanced = true;
			return AttachedRenderer.material;
		}
	}
	
	private Renderer AttachedRenderer
	{
		get
		{
			// If the renderer hasn't been fetched yet, do so
			if(attachedRenderer == null)
			{
				attachedRenderer = gameObject.GetComponentInChildren<Renderer>();
			}
			return attachedRenderer;
		}		
	}
	
	void OnDestroy()
	{
		// The object was destroyed, so the material was instanced but never gotten rid of by unity
		// We need to destroy it ourself
		if(isMaterialInstanced)
		{
			DestroyImmediate(TweenMaterial);
		}
	}
	
	public void SetExtraData(string key, object data)
	{
		extraData[key] = data;
	}
	
	public object GetExtraData(string key)
	{
		return extraData[key];
	}
	
	public abstract void ApplyFirst();

	protected abstract void Process(float elapsedTime, float normalizedTime);

	public void Reverse()
	{
		playForward = !playForward;
		
		if(running)
		{
			float curTime = Time.realtimeSinceStartup;
			// Mirrors progress so the tween turns around in place: with Duration 2 and 0.5 s run,
			// timeElapsed is 1.5, so startTime moves 1.5 s back and the next reversed percent is 1
			// − 0.75 = 0.25, as before.
			float timeElapsed = Duration - (curTime - startTime);
			float newStartTime = curTime - timeElapsed;
			startTime = newStartTime;
		}
	}	
}
