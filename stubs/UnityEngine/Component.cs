// Stand-in for the Unity engine (UnityEngine): Component and Behaviour, the parts of a GameObject.
using System;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public class Component : Object
	{
		internal GameObject gameObjectValue;

		public GameObject gameObject
		{
			get { return gameObjectValue; }
		}

		public Transform transform
		{
			get { return gameObjectValue.transform; }
		}

		public override string name
		{
			get { return gameObjectValue.name; }
			set { gameObjectValue.name = value; }
		}

		public string tag
		{
			get { return gameObjectValue.tag; }
			set { gameObjectValue.tag = value; }
		}

		// The Unity 4 shortcuts to a sibling component.
		public Rigidbody rigidbody
		{
			get { return gameObjectValue.rigidbody; }
		}

		public Renderer renderer
		{
			get { return gameObjectValue.renderer; }
		}

		public Camera camera
		{
			get { return gameObjectValue.camera; }
		}

		public Animation animation
		{
			get { return gameObjectValue.animation; }
		}

		public ParticleSystem particleSystem
		{
			get { return gameObjectValue.particleSystem; }
		}

		public Collider collider
		{
			get { return gameObjectValue.collider; }
		}

		public T GetComponent<T>()
		{
			return gameObjectValue.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return gameObjectValue.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return gameObjectValue.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObjectValue.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObjectValue.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return gameObjectValue.GetComponentsInChildren<T>(includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return gameObjectValue.GetComponentsInChildren(type, false);
		}

		public T GetComponentInParent<T>()
		{
			return gameObjectValue.GetComponentInParent<T>();
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			gameObjectValue.SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			gameObjectValue.SendMessage(methodName, value, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			gameObjectValue.BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			gameObjectValue.BroadcastMessage(methodName, parameter, options);
		}

		internal override void DestroyNow()
		{
			if (this is Transform)
			{
				// Destroying a Transform silently does nothing here, while Unity refuses it with a
				// logged error.
				return;
			}
			MonoBehaviour behaviour = this as MonoBehaviour;
			if (behaviour != null)
			{
				behaviour.Disable();
				behaviour.CallDestroy();
			}
			gameObjectValue.components.Remove(this);
			destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value)
				{
					return;
				}
				enabledValue = value;
				MonoBehaviour behaviour = this as MonoBehaviour;
				if (behaviour != null && gameObjectValue.activeInHierarchy && gameObjectValue.registered)
				{
					if (value)
					{
						behaviour.Enable();
					}
					else
					{
						behaviour.Disable();
					}
				}
			}
		}
	}
}
