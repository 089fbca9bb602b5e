/*
 * Plays a timed UI segment on a panel: starting enables the listed behaviours and widgets,
 * optionally fading the widgets in, and Update advances PlayTime toward the duration or the
 * fade-out window. Completion calls the callback passed to Play, then Stop disables the behaviours
 * and either fades the widgets out or hides them at once. Fades run as coroutines, so each Play or
 * Disable first stops any fade still running.
 */
using UnityEngine;
using System.Collections;

namespace UI.Cinematic
{

[RequireComponent(typeof(UIPanel))]
public class CinematicPanel : MonoBehaviour
{

	[SerializeField]
	protected float _duration;

	[SerializeField]
	protected bool _fadeIn;

	[SerializeField]
	protected bool _fadeOut;

	[SerializeField]
	protected bool _allowCrossFadeOut;

	/// <summary>
	/// A fraction of _duration, clamped to [0, 1] in Awake; 0.25 on a 4-second panel gives a
	/// 1-second fade.
	/// </summary>
	[SerializeField]
	protected float _relativeFadeDuration;

	[SerializeField]
	protected UIWidget[] _widgets;

	[SerializeField]
	protected MonoBehaviour[] _behaviours;

	private UIPanel _uiPanel;

	/// <summary>
	/// Raised when panel has played to its natural end, and
	/// was not interupted, faded out, or otherwise stopped before
	/// the end.
	/// </summary>
	protected event System.Action<CinematicPanel> OnCompleteCallback;

	public bool IsPlaying
	{
		get;
		protected set;
	}

	public float PlayTime
	{
		get;
		protected set;
	}

	public UIPanel UIPanel
	{
		get
		{
			if (_uiPanel == null)
			{
				_uiPanel = GetComponent<UIPanel>();
			}

			return _uiPanel;
		}
	}
	
	public virtual void Play(bool play, System.Action<CinematicPanel> onComplete)
	{
		// Stopping coroutines first keeps a fade left over from an earlier call from overwriting
		// alpha after this one starts.
		StopAllCoroutines();

		OnCompleteCallback = onComplete;
		IsPlaying = play;
		PlayTime = 0;

		if (IsPlaying)
		{
			EnableBehaviours();

			if (_fadeIn)
			{
				FadeIn();
			}
			else
			{
				EnableWidgets();
			}
		}
		else
		{
			DisableBehaviours();

			// Without cross fade, a fade-out that Update already started is cancelled by
			// StopAllCoroutines above, and the widgets are hidden immediately.
			if (_fadeOut && _allowCrossFadeOut)
			{
				FadeOut();
			}
			else
			{
				DisableWidgets();
			}
		}
	}

	public void Play(bool play)
	{
		Play(play,				// play
		     null);				// onComplete
	}

	public void Play()
	{
		Play(true);
	}

	public void Stop()
	{
		Play(false);
	}

	public void Disable()
	{
		StopAllCoroutines();

		OnCompleteCallback	= null;
		IsPlaying			= false;
		PlayTime			= 0;

		DisableWidgets();
		DisableBehaviours();
	}

	protected void EnableWidgets(bool enable)
	{
		foreach (UIWidget pWidget in _widgets)
		{
			pWidget.enabled = enable;
			// Alpha is reset to 1 both ways, so a fade that was cut off does not leave widgets
			// half transparent when they are shown again.
			pWidget.alpha = 1.0f;
		}
	}

	protected void DisableWidgets()
	{
		EnableWidgets(false);
	}

	protected void EnableWidgets()
	{
		EnableWidgets(true);
	}

	protected void EnableBehaviours(bool enable)
	{
		// Enable component behaviours
		foreach (MonoBehaviour pBehaviour in _behaviours)
		{
			pBehaviour.enabled = enable;
		}
	}

	protected void DisableBehaviours()
	{
		EnableBehaviours(false);
	}

	protected void EnableBehaviours()
	{
		EnableBehaviours(true);
	}

	protected virtual void Update()
	{
		if (!IsPlaying) return;

		PlayTime += Time.deltaTime;

		// With _duration 4 and _relativeFadeDuration 0.25, the fade window opens after 3 seconds.
		// With cross fade allowed, completion fires at 3 seconds and Stop runs the fade-out;
		// otherwise the fade-out starts once, on the frame that enters the window.
		if (PlayTime > _duration)
		{
			OnComplete();
		}
		else
		if (_fadeOut && PlayTime > (_duration - (_duration * _relativeFadeDuration)))
		{
			if (_allowCrossFadeOut)
			{
				OnComplete();
			}
			else if (PlayTime - Time.deltaTime <= (_duration - (_duration * _relativeFadeDuration)))
			{
				FadeOut();
			}
		}
	}
	
	protected virtual void Awake()
	{
		// Clamp panel fade duration to [0, 1] relative to panel duration
		_relativeFadeDuration = Mathf.Clamp01(_relativeFadeDuration);
	}

	protected virtual void OnComplete()
	{
		// Stop clears IsPlaying, so the callback fires at most once per Play.
		if (IsPlaying)
		{
			if (OnCompleteCallback != null)
			{
				OnCompleteCallback(this);
			}

			Stop();
		}
	}
	
	private IEnumerator Fade(float from, float to, float duration, System.Action onComplete)
	{
		float lerp = 0;

		from = Mathf.Clamp01(from);
		to   = Mathf.Clamp01(to);

		// Mathf.Lerp clamps its factor, so the last frame, where lerp reaches or passes 1, sets
		// exactly the target alpha.
		while (lerp < 1f)
		{
			lerp += (Time.deltaTime / duration);
			float alpha = Mathf.Lerp(from, to, lerp);

			foreach (UIWidget widget in _widgets)
			{
				widget.alpha = alpha;
			}

			yield return null;
		}

		if (onComplete != null)
		{
			onComplete();
		}
	}
	
	private void FadeIn()
	{
		EnableWidgets();
		StartCoroutine(Fade(0f, 1f, _duration * _relativeFadeDuration, null));
	}
	 
	private void FadeOut()
	{
		// DisableWidgets runs only after the fade finishes, turning the widgets off and resetting
		// their alpha to 1.
		StartCoroutine(Fade(1f, 0f, _duration * _relativeFadeDuration, delegate { DisableWidgets(); }));
	}

}

}
