// Stand-in for the Unity engine (UnityEngine): GameObject, a named, tagged, activatable holder of components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool registered;
		Transform transformValue;

		/// <summary>
		/// Any string is kept as the tag here, while Unity throws when the tag is not defined in
		/// the project.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept as the layer here, while Unity only accepts layers 0 to 31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type type in components)
			{
				AddComponent(type);
			}
		}

		// A GameObject outside the scene (an asset, or a copy being built) runs no life cycle until registered.
		internal GameObject(string name, bool register)
		{
			this.name = name;
			transformValue = (Transform)CreateComponent(typeof(Transform));
			if (register)
			{
				Register();
			}
		}

		internal static GameObject Asset(string name)
		{
			return new GameObject(name, false);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return transformValue; }
		}

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transformValue.parentValue;
				return activeSelfValue && (parent == null || parent.gameObjectValue.activeInHierarchy);
			}
		}

		// The Unity 4 shortcuts to a component.
		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public ParticleSystem particleSystem
		{
			get { return GetComponent<ParticleSystem>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		internal void Register()
		{
			if (!registered)
			{
				registered = true;
				Engine.objects.Add(this);
			}
			foreach (Transform child in transformValue.children)
			{
				child.gameObjectValue.Register();
			}
		}

		internal Component CreateComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObjectValue = this;
			components.Add(component);
			return component;
		}

		// Runs Awake and OnEnable of the behaviours that are now active in the hierarchy.
		internal void Activate()
		{
			if (!registered || !activeInHierarchy)
			{
				return;
			}
			foreach (Component component in components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null && !destroyed && activeInHierarchy)
				{
					behaviour.Awaken();
					behaviour.Enable();
				}
			}
			foreach (Transform child in transformValue.children.ToArray())
			{
				child.gameObjectValue.Activate();
			}
		}

		// Runs OnDisable of the live behaviours and stops their coroutines.
		internal void Deactivate()
		{
			foreach (Component component in components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null)
				{
					behaviour.Disable();
					behaviour.StopAllCoroutines();
				}
			}
			foreach (Transform child in transformValue.children.ToArray())
			{
				child.gameObjectValue.Deactivate();
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			activeSelfValue = value;
			if (!registered || wasActive == activeInHierarchy)
			{
				return;
			}
			if (value)
			{
				Activate();
			}
			else
			{
				Deactivate();
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			// Created before the components it requires, so two that require each other end.
			Component component = CreateComponent(componentType);
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type required in new Type[] { require.m_Type0, require.m_Type1, require.m_Type2 })
				{
					if (required != null && GetComponent(required) == null)
					{
						AddComponent(required);
					}
				}
			}
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && registered && activeInHierarchy)
			{
				behaviour.Awaken();
				behaviour.Enable();
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in components)
			{
				if (type.IsInstanceOfType(component))
				{
					return component;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			return Convert<T>(GetComponents(typeof(T)));
		}

		public Component[] GetComponents(Type type)
		{
			return components.FindAll(c => type.IsInstanceOfType(c)).ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T));
		}

		public Component GetComponentInChildren(Type type)
		{
			Component[] found = GetComponentsInChildren(type, false);
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Convert<T>(GetComponentsInChildren(typeof(T), includeInactive));
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(type, includeInactive, found);
			return found.ToArray();
		}

		void CollectInChildren(Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			found.AddRange(GetComponents(type));
			foreach (Transform child in transformValue.children)
			{
				child.gameObjectValue.CollectInChildren(type, includeInactive, found);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transformValue; t != null; t = t.parentValue)
			{
				if (t.gameObjectValue.activeInHierarchy)
				{
					Component found = t.gameObjectValue.GetComponent(typeof(T));
					if (found != null)
					{
						return (T)(object)found;
					}
				}
			}
			return default(T);
		}

		static T[] Convert<T>(Component[] found)
		{
			T[] result = new T[found.Length];
			for (int i = 0; i < found.Length; i++)
			{
				result[i] = (T)(object)found[i];
			}
			return result;
		}

		// Calls the method of that name on every behaviour of this object.
		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Receive(methodName, value) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}

		bool Broadcast(string methodName, object parameter)
		{
			if (!activeInHierarchy)
			{
				return false;
			}
			bool received = Receive(methodName, parameter);
			foreach (Transform child in transformValue.children.ToArray())
			{
				received |= child.gameObjectValue.Broadcast(methodName, parameter);
			}
			return received;
		}

		bool Receive(string methodName, object value)
		{
			bool received = false;
			foreach (Component component in components.ToArray())
			{
				if (component is MonoBehaviour)
				{
					MethodInfo method = Engine.FindMethod(component.GetType(), methodName, value);
					if (method != null)
					{
						received = true;
						Engine.Invoke(component, method, value);
					}
				}
			}
			return received;
		}

		internal override void DestroyNow()
		{
			if (destroyed)
			{
				return;
			}
			Deactivate();
			transformValue.SetParentRaw(null);
			DestroyTree();
		}

		void DestroyTree()
		{
			foreach (Component component in components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null)
				{
					behaviour.CallDestroy();
				}
				component.destroyed = true;
			}
			destroyed = true;
			Engine.objects.Remove(this);
			foreach (Transform child in transformValue.children.ToArray())
			{
				child.gameObjectValue.DestroyTree();
			}
		}

		public static GameObject Find(string name)
		{
			int slash = name.IndexOf('/');
			string first = slash < 0 ? name : name.Substring(0, slash);
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go.name != first || !go.activeInHierarchy)
				{
					continue;
				}
				if (slash < 0)
				{
					return go;
				}
				Transform found = go.transform.Find(name.Substring(slash + 1));
				if (found != null && found.gameObjectValue.activeInHierarchy)
				{
					return found.gameObjectValue;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array here, while Unity throws for it.
			return Engine.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

	}
}
