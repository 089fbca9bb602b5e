/*
 * Adds tinting and a press sound to UIButtonMessage. Pressing tints every target by multiplying
 * its original colour, releasing restores that colour, and disabling applies a darker tint and
 * stops clicks from sending. Targets default to all child widgets, found once, along with the
 * first sprite and label among them. Original colours are captured on the first tint and reused
 * until ForgetOrigonalColors clears them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonController : UIButtonMessage {
	
	public UIWidget[] targets;
	
	protected Color[] originalTargetsColor;
	protected bool hasOriginalColors;
	
	private UILabel textLabel;
	public UILabel TextLabel { get { SetupConvenienceVariables(); return textLabel; } }
	
	private UISprite background;
	public UISprite Background { get { SetupConvenienceVariables(); return background; } }
	
	private bool convenienceSetup = false;
	
	public AudioClip customPressSound;
	
	private Color highlightColor = new Color(0.60784316f,0.60784316f,0.60784316f,1f);
	private Color disableColor = new Color(0.29411766f,0.29411766f,0.29411766f,1f);                                      

	private bool buttonEnable = true;

	void Awake ()
	{
		SetupConvenienceVariables();
	}

	/// <summary>
	/// 有効化/無効化
	/// 無効時はOnClickに割り当てられたメソッドは発火しない
	/// </summary>
	/// <param name="enable"></param>
	public void Enable( bool enable )
	{
		buttonEnable = enable;
		
		if( buttonEnable )
		{
			SetOriginalColor();
		}
		else
		{
			SetColor( disableColor );
		}
	}

	public bool IsEnabled()
	{
		return buttonEnable;
	}
	
	/// <summary>
	/// The body runs only once. An empty or unset targets array is replaced by every UIWidget under
	/// this object, and the colour array is sized to match, so the two arrays must stay the same
	/// length.
	/// </summary>
	private void SetupConvenienceVariables()
	{
		if (convenienceSetup)
			return;
		
		convenienceSetup = true;
		
		if( targets == null || targets.Length == 0 )
		{
			List<UIWidget> widgets = new List<UIWidget>();
			foreach( UIWidget widget in GetComponentsInChildren<UIWidget>() )
			{
				widgets.Add( widget );
			}
			
			targets = widgets.ToArray();
		}
		
		originalTargetsColor = new Color[targets.Length];
		
		for( int i = 0; i < targets.Length; i++ )
		{
			// Background and TextLabel take the first sprite and the first label in targets order;
			// any later ones are ignored.
			if (targets[i] as UISprite != null && background == null)
			{
				background = targets[ i ] as UISprite;
			}

			if (targets[i] as UILabel != null && textLabel == null)
			{
				textLabel = targets[ i ] as UILabel;
			}
		}
	}

	
	private void OnPress( bool pressed )
	{
		if( !buttonEnable )
		{
			return;
		}
		
		if( pressed )
		{
			SetColor( highlightColor );
		}
		else
		{
			SetOriginalColor();
		}
	}

	private void OnPressHint( bool pressed )
	{
		OnPress( pressed );
	}
	
	void SetColor(Color color)
	{
		// The first tint records each target's current colour, and it records again only after
		// ForgetOrigonalColors.
		if( !hasOriginalColors )
		{
			hasOriginalColors = true;

			SetupConvenienceVariables();
			
			for( int i = 0; i < targets.Length; i++ )
			{
				originalTargetsColor[ i ] = GetWidgetColor(targets[i]);
			}
		}

		// Tints multiply rather than replace. With the highlight grey of 0.608, a red (1,0,0)
		// widget becomes (0.608,0,0), and an alpha of 1 keeps the widget's own alpha.
		for( int i = 0; i < targets.Length; i++ )
		{
			SetWidgetColor( targets[ i ], color * originalTargetsColor[ i ] );
		}
	}

	void SetOriginalColor()
	{
		if( !hasOriginalColors )
		{
			return;
		}
		
		for( int i = 0; i < targets.Length; i++ )
		{
			SetWidgetColor( targets[ i ], originalTargetsColor[ i ] );
		}
	}
	
	void SetWidgetColor(UIWidget widget, Color color)
	{
		// A UITexture whose material has a _Color property is tinted through its material, and
		// GetWidgetColor reads from the same place.
		var texture = widget as UITexture;

		if (texture != null && texture.material != null && texture.material.HasProperty("_Color"))
		{
			texture.material.color = color;
		}
		else
		{
			widget.color = color;
		}
	}
	
	Color GetWidgetColor(UIWidget widget)
	{
		var texture = widget as UITexture;

		if (texture != null && texture.material != null && texture.material.HasProperty("_Color"))
		{
			return texture.material.color;
		}
		
		return widget.color;
	}

	void OnClick()
	{
		if( buttonEnable)
		{
			// The button's own sound comes first, then the shared default if a SharedUIGlobals
			// instance exists; otherwise no sound plays.
			AudioClip soundToPlay = customPressSound;
			
			if ( soundToPlay == null && PerSceneSingleton<SharedUIGlobals>.FindInstance() != null ) 
			{
				soundToPlay = SharedUIGlobals.Instance.defaultButtonPressSound;
			}
			
			if ( soundToPlay ) 
			{
				NGUITools.PlaySound( soundToPlay );
			}

			Send();
		}
	}

	public void ForgetOrigonalColors()
	{
		hasOriginalColors = false;	
	}

	/// <summary>
	/// デフォルトの暗転色を指定します
	/// </summary>
	/// <param name="disabledColor"></param>
	public void SetDisabledColor( Color disabledColor )
	{
		disableColor = disabledColor;
	}
}
