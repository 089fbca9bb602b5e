// Stand-in for HOTween (Holoville.HOTween): To/From tweens of fields and properties by reflection, sequences, and their parameters, moved each frame by the engine stand-in.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}

	/// <summary>
	/// A tween or sequence: waits delay seconds, then runs duration seconds, then calls OnComplete
	/// once.
	/// </summary>
	public abstract class ABSTweenComponent
	{
		internal UpdateType updateType = HOTween.defUpdateType;
		internal float timeScale = HOTween.defTimeScale;
		internal TweenDelegate.TweenCallback onComplete;
		internal float delay;
		internal float elapsed;
		internal bool isComplete;
		internal bool destroyed;

		public float duration { get; protected set; }

		internal float fullDuration { get { return delay + duration; } }

		public void Play()
		{
			HOTween.Add(this);
		}

		/// <summary>
		/// Stops the tween where it is; OnComplete isn't called.
		/// </summary>
		public void Kill()
		{
			destroyed = true;
			HOTween.tweens.Remove(this);
		}

		/// <summary>
		/// Moves to t seconds from the start (delay included).
		/// </summary>
		internal void GoTo(float t)
		{
			if (destroyed || isComplete)
			{
				return;
			}
			elapsed = t;
			if (t >= delay)
			{
				Apply(Mathf.Min(t - delay, duration));
			}
			if (t >= fullDuration)
			{
				isComplete = true;
				if (onComplete != null)
				{
					onComplete();
				}
			}
		}

		protected abstract void Apply(float t);
	}
}

namespace Holoville.HOTween.Core.Easing
{
	public static class Quad
	{
		public static float EaseOut(float time, float startValue, float changeValue, float duration)
		{
			time /= duration;
			return -changeValue * time * (time - 2f) + startValue;
		}
	}
}

namespace Holoville.HOTween
{
	public enum UpdateType
	{
		Update,
		TimeScaleIndependentUpdate,
	}

	public class TweenParms
	{
		internal List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal float delay;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string propName, object endVal)
		{
			props.Add(new KeyValuePair<string, object>(propName, endVal));
			return this;
		}

		public TweenParms Delay(float delay)
		{
			this.delay = delay;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback function)
		{
			onComplete = function;
			return this;
		}
	}

	public class SequenceParms
	{
		internal TweenDelegate.TweenCallback onComplete;

		public SequenceParms OnComplete(TweenDelegate.TweenCallback function)
		{
			onComplete = function;
			return this;
		}
	}

	/// <summary>
	/// Moves public fields or properties of a target (float, Vector3, Quaternion, Color) with an
	/// ease-out curve. A To tween takes its start values when its delay is over; a From tween
	/// jumps to the given values at once and goes back to the values the target had.
	/// </summary>
	public class Tweener : ABSTweenComponent
	{
		class Prop
		{
			public PropertyInfo property;
			public FieldInfo field;
			public object start;
			public object end;
		}

		object target;
		bool isFrom;
		bool started;
		List<Prop> props = new List<Prop>();

		internal Tweener(object target, float duration, TweenParms parms, bool isFrom)
		{
			this.target = target;
			this.duration = duration;
			this.isFrom = isFrom;
			delay = parms.delay;
			onComplete = parms.onComplete;
			foreach (KeyValuePair<string, object> pair in parms.props)
			{
				Prop prop = new Prop();
				Type type = target.GetType();
				prop.property = type.GetProperty(pair.Key, BindingFlags.Public | BindingFlags.Instance);
				prop.field = prop.property == null ? type.GetField(pair.Key, BindingFlags.Public | BindingFlags.Instance) : null;
				Type valueType = prop.property != null ? prop.property.PropertyType : prop.field.FieldType;
				object value = pair.Value;
				if (valueType.IsPrimitive && value is IConvertible)
				{
					value = Convert.ChangeType(value, valueType);
				}
				if (isFrom)
				{
					prop.start = value;
					prop.end = Get(prop);
					Set(prop, value);
				}
				else
				{
					prop.end = value;
				}
				props.Add(prop);
			}
		}

		object Get(Prop prop)
		{
			return prop.property != null ? prop.property.GetValue(target, null) : prop.field.GetValue(target);
		}

		void Set(Prop prop, object value)
		{
			if (prop.property != null)
			{
				prop.property.SetValue(target, value, null);
			}
			else
			{
				prop.field.SetValue(target, value);
			}
		}

		protected override void Apply(float t)
		{
			if (!started)
			{
				started = true;
				if (!isFrom)
				{
					foreach (Prop prop in props)
					{
						prop.start = Get(prop);
					}
				}
			}
			float f = duration > 0f ? Holoville.HOTween.Core.Easing.Quad.EaseOut(t, 0f, 1f, duration) : 1f;
			foreach (Prop prop in props)
			{
				Set(prop, Lerp(prop.start, prop.end, f));
			}
		}

		static object Lerp(object a, object b, float f)
		{
			if (a is float)
			{
				return (float)a + ((float)b - (float)a) * f;
			}
			if (a is Vector3)
			{
				return Vector3.Lerp((Vector3)a, (Vector3)b, f);
			}
			if (a is Quaternion)
			{
				return Quaternion.Slerp((Quaternion)a, (Quaternion)b, f);
			}
			if (a is Color)
			{
				return Color.Lerp((Color)a, (Color)b, f);
			}
			return f < 1f ? a : b;
		}
	}

	/// <summary>
	/// Tweens and callbacks placed on one time line. A tween put into a sequence is run by the
	/// sequence only.
	/// </summary>
	public class Sequence : ABSTweenComponent
	{
		class Item
		{
			public float time;
			public ABSTweenComponent tween;
			public TweenDelegate.TweenCallback callback;
			public bool called;
		}

		List<Item> items = new List<Item>();

		public Sequence() : this(new SequenceParms())
		{
		}

		public Sequence(SequenceParms parms)
		{
			onComplete = parms.onComplete;
		}

		public float Insert(float time, ABSTweenComponent twMember)
		{
			HOTween.tweens.Remove(twMember);
			items.Add(new Item { time = time, tween = twMember });
			duration = Mathf.Max(duration, time + twMember.fullDuration);
			return duration;
		}

		public float Append(ABSTweenComponent twMember)
		{
			return Insert(duration, twMember);
		}

		public float AppendInterval(float duration)
		{
			this.duration += duration;
			return this.duration;
		}

		public float AppendCallback(TweenDelegate.TweenCallback callback)
		{
			items.Add(new Item { time = duration, callback = callback });
			return duration;
		}

		protected override void Apply(float t)
		{
			foreach (Item item in items.ToArray())
			{
				if (t < item.time)
				{
					continue;
				}
				if (item.tween != null)
				{
					item.tween.GoTo(t - item.time);
				}
				else if (!item.called)
				{
					item.called = true;
					item.callback();
				}
			}
		}
	}

	public class HOTween
	{
		/// <summary>
		/// Update type and time scale of the tweens made from now on.
		/// </summary>
		public static UpdateType defUpdateType = UpdateType.Update;
		public static float defTimeScale = 1f;

		internal static List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
		static GameObject driver;

		public static Tweener To(object target, float duration, string propName, object endVal)
		{
			return To(target, duration, new TweenParms().Prop(propName, endVal));
		}

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Tweener tweener = new Tweener(target, duration, parms, false);
			Add(tweener);
			return tweener;
		}

		public static Tweener From(object target, float duration, string propName, object fromVal)
		{
			return From(target, duration, new TweenParms().Prop(propName, fromVal));
		}

		public static Tweener From(object target, float duration, TweenParms parms)
		{
			Tweener tweener = new Tweener(target, duration, parms, true);
			Add(tweener);
			return tweener;
		}

		/// <summary>
		/// Runs the tween from the next frame on, through an object that outlives scene loads.
		/// </summary>
		internal static void Add(ABSTweenComponent tween)
		{
			if (driver == null)
			{
				driver = new GameObject("HOTween");
				UnityEngine.Object.DontDestroyOnLoad(driver);
				driver.AddComponent<HOTweenDriver>();
			}
			if (!tweens.Contains(tween))
			{
				tweens.Add(tween);
			}
		}

		internal static void Update()
		{
			foreach (ABSTweenComponent tween in tweens.ToArray())
			{
				float delta = tween.updateType == UpdateType.TimeScaleIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
				tween.GoTo(tween.elapsed + delta * tween.timeScale);
				if (tween.isComplete || tween.destroyed)
				{
					tweens.Remove(tween);
				}
			}
		}
	}

	internal class HOTweenDriver : MonoBehaviour
	{
		void Update()
		{
			HOTween.Update();
		}
	}
}
