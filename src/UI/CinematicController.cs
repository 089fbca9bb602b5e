/*
 * Plays a cinematic as a sequence of CinematicPanels over an optional full-screen background and
 * music track. _index holds the running panel, with -1 meaning none has started. Each finished
 * panel chains to the next until none remain; then OnComplete runs the stored callback and stops.
 * Play(bool, Action) starts or stops everything, and the other Play overloads, Stop and
 * PlayCoroutine all route through it. LoadAndPlay loads a cinematic by data model id through a
 * PrefabProxy, plays it to the end and destroys it.
 */
using System;
using System.Collections;
using UnityEngine;

namespace UI
{
	namespace Cinematic
	{
		public class CinematicController : MonoBehaviour
		{
			private const int NullIndex = -1;

			[SerializeField]
			private bool _playOnEnable;

			[SerializeField]
			private AudioClip _music;

			[SerializeField]
			private Texture2D _background;

			[SerializeField]
			private CinematicPanel[] _panels;

			private int _index;

			private UITexture _backgroundTexture;

			/// <summary>
			/// Replaced on every Play call, so Stop, which passes null, clears it.
			/// </summary>
			private event Action OnCompleteCallback;

			public bool IsPlaying { get; private set; }

			private AudioSource Audio
			{
				get
				{
					// Finds an AudioSource on this object, or adds one on first use.
					if (_audio == null)
					{
						_audio = gameObject.GetComponent<AudioSource>();
						if (_audio == null)
						{
							_audio = gameObject.AddComponent<AudioSource>();
						}
					}
					return _audio;
				}
			}

			private CinematicPanel Current
			{
				get
				{
					// Null before the first panel starts (_index -1) or once _index is past the
					// end.
					return (_panels == null || _panels.Length <= 0 || _index >= _panels.Length || _index == -1) ? null : _panels[_index];
				}
			}

			private CinematicPanel Next
			{
				get
				{
					return (NextIndex == -1) ? null : _panels[NextIndex];
				}
			}

			private int NextIndex
			{
				get
				{
					// From _index -1 the next index is 0, so a fresh run begins with the first
					// panel.
					int next = Mathf.Clamp(_index + 1, 0, int.MaxValue);
					return (_panels == null || _panels.Length <= 0 || next >= _panels.Length) ? (-1) : next;
				}
			}

			private AudioSource _audio;

			public static IEnumerator LoadAndPlay(PrefabProxy proxy, int id)
			{
				if (Singleton<DataModelManager>.Instance.DataModel.Cinematics.ContainsKey(id))
				{
					ThriftDataModel.Cinematic data = Singleton<DataModelManager>.Instance.DataModel.Cinematics[id];
					// A loading popup covers the asset load and is hidden before playback starts.
					int popupId = LoadingPopupManager.Show(0f, string.Empty);
					yield return proxy.StartCoroutine(proxy.ChangeAssetCoroutine(data.Asset, Singleton<DataModelManager>.Instance.DataModel.GetCinematicBundleId(data), null, false));
					LoadingPopupManager.Hide(popupId);
					CinematicController cinematic = proxy.Prefab.GetComponent<CinematicController>();
					if (cinematic != null)
					{
						// Waits until IsPlaying turns false, then destroys the loaded object.
						yield return cinematic.StartCoroutine(cinematic.PlayCoroutine());
						UnityEngine.Object.Destroy(cinematic.gameObject);
					}
				}
			}

			public void Play(Action onComplete)
			{
				Play(true, onComplete);
			}

			public IEnumerator PlayCoroutine()
			{
				Play();
				while (IsPlaying)
				{
					yield return null;
				}
			}

			public void Play()
			{
				Play(true);
			}

			public void Stop()
			{
				Play(false);
			}

			public void Reset()
			{
				if (_backgroundTexture != null)
				{
					_backgroundTexture.enabled = false;
				}
				// With _index at -1, the next Play starts from panel 0.
				_index = -1;
				foreach (CinematicPanel panel in _panels)
				{
					panel.Disable();
				}
			}

			protected void Play(bool play)
			{
				Play(play, null);
			}

			protected virtual void Play(bool play, Action onComplete)
			{
				OnCompleteCallback = onComplete;
				IsPlaying = play;
				if (_backgroundTexture != null)
				{
					_backgroundTexture.enabled = IsPlaying;
				}
				if (IsPlaying)
				{
					StartMusic();
					// A panel already running is played again, and its completion ends the whole
					// cinematic without chaining further panels.
					if (Current != null)
					{
						Current.Play(true, delegate
						{
							OnComplete();
						});
					}
					else if (Next != null)
					{
						// From a reset state this starts panel 0; each finished panel then calls
						// PlayUntilCompletion to start the next.
						Next.Play(true, PlayUntilCompletion);
						_index = NextIndex;
					}
				}
				else
				{
					StopMusic();
					foreach (CinematicPanel panel in _panels)
					{
						panel.Stop();
					}
				}
			}

			protected virtual void Awake()
			{
				// The 2000x2000 collider gives NGUI a large hit area, so clicks reach OnClick.
				BoxCollider boxCollider = gameObject.AddComponent<BoxCollider>();
				boxCollider.size = new Vector3(2000f, 2000f, 1f);
				AddBackground();
			}

			protected virtual void OnEnable()
			{
				Singleton<VolumeController>.Instance.RegisterVolumeController(SetVolume);
				Reset();
				if (_playOnEnable)
				{
					Play();
				}
			}

			protected virtual void OnDisable()
			{
				Singleton<VolumeController>.Instance.RemoveVolumeController(SetVolume);
			}

			protected virtual void OnClick()
			{
				if (IsPlaying)
				{
					// A click while playing stops without running the completion callback, because
					// Stop passes a null callback.
					Current.Disable();
					Stop();
				}
			}

			private void AddBackground()
			{
				if (_background != null)
				{
					Transform background = base.transform.FindChild("Background");
					if (background == null)
					{
						background = new GameObject("Background").transform;
						background.parent = base.transform;
						background.localPosition = Vector3.one;
						background.localScale = Vector3.one;
						background.localRotation = Quaternion.identity;
						background.gameObject.layer = base.gameObject.layer;
					}
					UIPanel backgroundPanel = background.GetComponent<UIPanel>();
					if (backgroundPanel == null)
					{
						backgroundPanel = background.gameObject.AddComponent<UIPanel>();
					}
					// The background panel gets one depth below the lowest panel depth, so it
					// draws behind them; depths 5 and 3 give 2.
					int lowestDepth = int.MaxValue;
					foreach (CinematicPanel cinematicPanel in _panels)
					{
						if (cinematicPanel.UIPanel.depth < lowestDepth)
						{
							lowestDepth = cinematicPanel.UIPanel.depth;
						}
					}
					backgroundPanel.depth = lowestDepth - 1;
					_backgroundTexture = background.GetComponent<UITexture>();
					if (_backgroundTexture == null)
					{
						_backgroundTexture = background.gameObject.AddComponent<UITexture>();
						UIStretch stretch = background.gameObject.AddComponent<UIStretch>();
						stretch.style = UIStretch.Style.Both;
						// Stretched to 110% of the screen on both axes.
						stretch.relativeSize = Vector2.one * 1.1f;
					}
					_backgroundTexture.mainTexture = _background;
				}
			}

			private void OnComplete()
			{
				if (IsPlaying)
				{
					if (OnCompleteCallback != null)
					{
						OnCompleteCallback();
					}
					Stop();
				}
			}

			private void PlayUntilCompletion(CinematicPanel completed)
			{
				// Called by each finished panel; after the last one it ends the cinematic.
				if (Next != null)
				{
					Next.Play(true, PlayUntilCompletion);
					_index = NextIndex;
				}
				else
				{
					OnComplete();
				}
			}

			private void StartMusic()
			{
				if (_music != null)
				{
					Audio.clip = _music;
					Audio.Play();
				}
			}

			private void StopMusic()
			{
				if (_music != null)
				{
					Audio.Stop();
				}
			}

			private void SetVolume(float sfxVolume, float musicVolume)
			{
				// Both the music AudioSource and NGUI sounds follow the sfx volume.
				Audio.volume = sfxVolume;
				NGUITools.soundVolume = sfxVolume;
			}
		}
	}
}
