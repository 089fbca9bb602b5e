// Stand-in for NGUI: controls and helpers (UIToggle, UIProgressBar, UISlider, UIInput, UIPopupList, UIScrollView, UITable, UIDraggableCamera, UIDragCamera, UIButtonMessage, EventDelegate, NGUITools, RealTime).
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	/// <summary>
	/// Enabled toggles; a radio group is looked up among them.
	/// </summary>
	public static List<UIToggle> list = new List<UIToggle>();

	/// <summary>
	/// Toggles sharing a non-zero group form a radio group: turning one on turns the others off.
	/// </summary>
	public int group;

	bool mIsActive;

	public bool value
	{
		get { return mIsActive; }
		set
		{
			if (mIsActive == value)
			{
				return;
			}
			mIsActive = value;
			if (value && group != 0)
			{
				foreach (UIToggle toggle in list.ToArray())
				{
					if (toggle != this && toggle.group == group)
					{
						toggle.value = false;
					}
				}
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

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UISlider : UIProgressBar
{
}

public class UIInput : MonoBehaviour
{
	public string value = "";
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public string value;
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onDragFinished;
}

/// <summary>
/// Lays its children out in one column, top to bottom, in hierarchy order.
/// </summary>
public class UITable : MonoBehaviour
{
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;

	protected UIPanel mPanel;
	protected List<Transform> mChildren = new List<Transform>();

	public List<Transform> children
	{
		get
		{
			if (mChildren.Count == 0)
			{
				foreach (Transform child in transform)
				{
					if (!hideInactive || child.gameObject.activeSelf)
					{
						mChildren.Add(child);
					}
				}
			}
			return mChildren;
		}
	}

	protected virtual void Start()
	{
		Init();
		Reposition();
		enabled = false;
	}

	protected virtual void Init()
	{
		mPanel = GetComponentInParent<UIPanel>();
	}

	protected virtual void LateUpdate()
	{
		Reposition();
		enabled = false;
	}

	/// <summary>
	/// Each child goes below the previous one by the height of its widget plus twice the padding.
	/// </summary>
	public void Reposition()
	{
		float y = 0f;
		foreach (Transform child in children)
		{
			child.localPosition = new Vector3(padding.x, -y - padding.y, child.localPosition.z);
			UIWidget widget = child.GetComponent<UIWidget>();
			y += (widget != null ? widget.height : 0) + padding.y * 2f;
		}
	}
}

public class UIDraggableCamera : MonoBehaviour
{
	public Transform rootForBounds;
}

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}

/// <summary>
/// On a click, sends functionName to target (this object when none), with this object as the
/// argument.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (enabled)
		{
			Send();
		}
	}

	protected void Send()
	{
		if (string.IsNullOrEmpty(functionName))
		{
			return;
		}
		if (target == null)
		{
			target = gameObject;
		}
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class EventDelegate
{
	public delegate void Callback();

	/// <summary>
	/// A one-shot delegate is removed from its list after it has run.
	/// </summary>
	public bool oneShot;

	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public bool Execute()
	{
		if (mCallback == null)
		{
			return false;
		}
		mCallback();
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			del.Execute();
			if (del.oneShot && i < list.Count && list[i] == del)
			{
				list.RemoveAt(i);
			}
			else
			{
				++i;
			}
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}
}

public static class NGUITools
{
	/// <summary>
	/// Volume of PlaySound, 0 to 1.
	/// </summary>
	public static float soundVolume = 1f;

	static AudioSource mSource;

	public static void PlaySound(AudioClip clip)
	{
		if (clip == null || soundVolume < 0.01f)
		{
			return;
		}
		if (mSource == null)
		{
			GameObject go = new GameObject("NGUI Sound");
			Object.DontDestroyOnLoad(go);
			mSource = go.AddComponent<AudioSource>();
		}
		mSource.volume = soundVolume;
		mSource.PlayOneShot(clip);
	}

	/// <summary>
	/// A new empty child of parent, on its layer, with a local identity transform.
	/// </summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		AttachChild(parent, go);
		return go;
	}

	/// <summary>
	/// A copy of prefab made a child of parent, on its layer, with a local identity transform.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		AttachChild(parent, go);
		return go;
	}

	static void AttachChild(GameObject parent, GameObject go)
	{
		if (parent == null)
		{
			return;
		}
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	/// <summary>
	/// A new child holding a widget of type T, drawn above every widget already under go.
	/// </summary>
	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = -1;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
		{
			depth = Mathf.Max(depth, w.depth);
		}
		GameObject child = AddChild(go);
		child.name = typeof(T).Name;
		T widget = child.AddComponent<T>();
		widget.depth = depth + 1;
		return widget;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
		{
			go.SetActive(state);
		}
	}

	/// <summary>
	/// The camera of the first enabled UICamera on that layer, else the main camera.
	/// </summary>
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (UICamera cam in UICamera.list)
		{
			if (cam.gameObject.layer == layer && cam.cachedCamera != null)
			{
				return cam.cachedCamera;
			}
		}
		return Camera.main;
	}
}

/// <summary>
/// Time that ignores the time scale.
/// </summary>
public static class RealTime
{
	public static float time { get { return Time.realtimeSinceStartup; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
