/*
 * Fills the standard popup on Start from a StandardPopupDataModel: the title, message, button
 * labels, and the actions that run after Close. Provision popups use a small top-left message that
 * grows in height, with a scroll frame revealed after 0.3 seconds. Other types use a large centred
 * message and a sound chosen by type. Unless TimeScaler reports a pause, the frame scales and
 * fades in over animationTime.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class StandardPopupController : PopupController
{
	public UILabel title;
	public UILabel message;
	
	public GameObject leftButton;
	public UILabel leftLabel;
	
	public GameObject rightButton;
	public UILabel rightLabel;
	
	public Transform frameRoot;
	public UISprite overlay;
	
	public UISceneAudioController audioController;
	
	public UISprite outLine;
	public UISprite scrollBarBack;
	public UISprite scrollBarFore;
		
	protected StandardPopupDataModel model;
	
	// In seconds
	public float animationTime = 0.2f;

	public virtual void Start ()
	{
		model = sceneModel as StandardPopupDataModel;

		scrollSetActive(false);
				
		if(model.PopupType == StandardPopupDataModel.StandarPopupType.provision){
			message.fontSize = 12;
			message.pivot = UIWidget.Pivot.TopLeft;
			message.overflowMethod = UILabel.Overflow.ResizeHeight;
			StartCoroutine("showMessage");
		}else{
			message.fontSize = 24;
			message.pivot = UIWidget.Pivot.Center;
			message.overflowMethod = UILabel.Overflow.ShrinkContent;			
		}
		
		
		title.text = model.title;
		message.text = model.message != null ? model.message : string.Empty;
		
		leftLabel.text = model.leftLabel;
		rightLabel.text = model.rightLabel;
		
		// With no left label, the left button is hidden and the right one is centred. OnLeftButton
		// then does nothing, so Escape cannot dismiss such popups.
		if (string.IsNullOrEmpty(model.leftLabel))
		{
			leftButton.SetActive(false);
			rightButton.transform.localPosition = new Vector3(
											0,
											rightButton.transform.localPosition.y,
											rightButton.transform.localPosition.z);
		} 
		
		// Tweens run on unscaled time, so the animation plays even when Time.timeScale is 0.
		HOTween.defUpdateType = global::Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate;
		HOTween.defTimeScale = 1f;
		if (!Singleton<TimeScaler>.Instance.Paused())
		{
			Sequence sequence = new Sequence();
			// From tweens end at the current values: the frame grows from half its x and y scale,
			// and every widget fades in from alpha 0.
			sequence.Insert(0, HOTween.From(frameRoot, animationTime,
			                                new TweenParms()
			                                .Prop("localScale", new Vector3(frameRoot.localScale.x / 2, frameRoot.localScale.y / 2, frameRoot.localScale.z))
			                                ));
			sequence.Insert(0, HOTween.From(overlay, animationTime, "alpha", 0));
			
			foreach (var widget in frameRoot.GetComponentsInChildren<UIWidget>())
			{
				sequence.Insert(0, HOTween.From(widget, animationTime, "alpha", 0));
			}
			
			sequence.Play();
		}
		
		if( audioController != null && model.PopupType != StandardPopupDataModel.StandarPopupType.provision )
		{
			StandardPopupDataModel.StandarPopupType type = model.PopupType;
			// Clips are indexed by the enum value, so AudioDatas needs entries 0 to 2 for Normal,
			// Warning and Error.
			AudioClip clip = audioController.AudioDatas[(int)type].clip;
			
			audioController.PlayOneShot(clip);
		}
	}

	public virtual void OnLeftButton ()
	{
		if (!leftButton.activeSelf)
			return;
		
		// Close runs before the action, so this popup is already hidden or queued to hide when the
		// action runs.
		Close();
		
		if (model.leftAction != null)
		{
			model.leftAction();
		}
	}

	public virtual void OnRightButton ()
	{
		Close();
		
		if (model.rightAction != null)
		{
			model.rightAction();
		}
	}

	public virtual void OnDismissButton()
	{
		Close();
	}

	public virtual void Update()
	{
		if (UICamera.IsBlockingInput())
			return;

		// Only the topmost popup reacts to Escape, which it treats as the left button.
		if (Input.GetKeyDown(KeyCode.Escape) && model == PopupManager.CurrentPopupDM)
		{
			OnLeftButton();
		}
	}

	public virtual void scrollSetActive(bool isActive){
		outLine.gameObject.SetActive(isActive);
		scrollBarBack.gameObject.SetActive(isActive);	
		scrollBarFore.gameObject.SetActive(isActive);		
	}
	
	IEnumerator showMessage (){		
		message.alpha = 0;
		yield return new WaitForSeconds(0.3f);
		scrollSetActive(true);
		message.alpha = 1;
	}
}
