// Stand-in for NGUI: UICamera, the touch state, the press and click messages, and the game's own input blocking (StartBlockingInput ... IsBlockingInput).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public GameObject last;
		public GameObject current;
		public GameObject pressed;
		public Camera pressedCam;
		public bool touchBegan = true;
	}

	/// <summary>
	/// Enabled UICameras, the first one handles the events.
	/// </summary>
	public static List<UICamera> list = new List<UICamera>();

	public static MouseOrTouch currentTouch;
	public static Vector2 lastTouchPosition;
	public static RaycastHit lastHit;
	public static GameObject hoveredObject;
	public static GameObject fallThrough;
	public static GameObject genericEventHandler;
	public static Camera currentCamera;

	static Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();
	static int mBlockCount;
	static int mPauseCount;

	public static UICamera eventHandler { get { return list.Count > 0 ? list[0] : null; } }

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	/// <summary>
	/// Input is blocked while more starts than stops were called, unless a pause is open (a popup
	/// that registered pauses the block until it is about to close).
	/// </summary>
	public static void StartBlockingInput()
	{
		mBlockCount++;
	}

	public static void StopBlockingInput()
	{
		mBlockCount--;
	}

	public static void PauseBlockingInput()
	{
		mPauseCount++;
	}

	public static void ContinueBlockingInput()
	{
		mPauseCount--;
	}

	public static bool IsBlockingInput()
	{
		return mBlockCount > 0 && mPauseCount == 0;
	}

	public static MouseOrTouch GetTouch(int id)
	{
		MouseOrTouch touch;
		if (!mTouches.TryGetValue(id, out touch))
		{
			touch = new MouseOrTouch();
			mTouches[id] = touch;
		}
		return touch;
	}

	/// <summary>
	/// Casts from each UI camera straight ahead through the screen point; the physics stand-in
	/// hits nothing unless it is given colliders.
	/// </summary>
	public static bool Raycast(Vector3 inPos, out RaycastHit hit)
	{
		foreach (UICamera cam in list)
		{
			Camera c = cam.cachedCamera;
			if (c == null)
			{
				continue;
			}
			Vector3 origin = c.ScreenToWorldPoint(new Vector3(inPos.x, inPos.y, c.nearClipPlane));
			if (Physics.Raycast(origin, c.transform.forward, out hit, c.farClipPlane - c.nearClipPlane, -1))
			{
				hoveredObject = hit.collider.gameObject;
				currentCamera = c;
				return true;
			}
		}
		hit = new RaycastHit();
		return false;
	}

	/// <summary>
	/// Sends the message to go and the generic event handler. Nothing is sent while input is
	/// blocked.
	/// </summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy || IsBlockingInput())
		{
			return;
		}
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		if (genericEventHandler != null && genericEventHandler != go)
		{
			genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// A press sends OnPress(true) to the touched object; a release sends OnPress(false) to the
	/// pressed object, and OnClick when the touch is still on it.
	/// </summary>
	public void ProcessTouch(bool pressed, bool unpressed)
	{
		if (pressed)
		{
			currentTouch.pressed = currentTouch.current;
			Notify(currentTouch.pressed, "OnPress", true);
		}
		if (unpressed)
		{
			GameObject go = currentTouch.pressed;
			currentTouch.pressed = null;
			Notify(go, "OnPress", false);
			if (go != null && go == currentTouch.current)
			{
				Notify(go, "OnClick", null);
			}
		}
	}

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}
}
