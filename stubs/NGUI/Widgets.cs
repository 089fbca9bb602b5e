// Stand-in for NGUI: the rectangles and widgets (UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel, UIRoot, UIStretch, UIAtlas, UIFont). They keep what is set; nothing renders.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint()
		{
		}

		public AnchorPoint(float relative)
		{
			this.relative = relative;
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public abstract float alpha { get; set; }

	public bool isAnchoredHorizontally { get { return leftAnchor.target != null || rightAnchor.target != null; } }
	public bool isAnchoredVertically { get { return bottomAnchor.target != null || topAnchor.target != null; } }

	/// <summary>
	/// Called after the rect was moved to another parent. Nothing is cached from the parent here,
	/// so there is nothing to find again.
	/// </summary>
	public void ParentHasChanged()
	{
	}

	protected void Start()
	{
		OnStart();
	}

	protected virtual void OnStart()
	{
	}

	protected virtual void OnDisable()
	{
	}
}

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	public delegate void OnDimensionsChanged();

	/// <summary>
	/// Called when the width or height changes.
	/// </summary>
	public OnDimensionsChanged onChange;

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth;

	int mWidth = 100;
	int mHeight = 100;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { if (mWidth != value) { mWidth = value; if (onChange != null) onChange(); } }
	}

	public int height
	{
		get { return mHeight; }
		set { if (mHeight != value) { mHeight = value; if (onChange != null) onChange(); } }
	}

	/// <summary>
	/// Asks for a redraw; nothing renders here.
	/// </summary>
	public void MarkAsChanged()
	{
	}

	/// <summary>
	/// Corners in world space: bottom-left, top-left, top-right, bottom-right. The pivot is the
	/// transform's position, e.g. TopLeft puts the rectangle right of and below it.
	/// </summary>
	public Vector3[] worldCorners
	{
		get
		{
			float x0 = -((int)pivot % 3) * 0.5f * mWidth;
			float y0 = -(1f - ((int)pivot / 3) * 0.5f) * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
			Transform t = transform;
			return new Vector3[]
			{
				t.TransformPoint(new Vector3(x0, y0, 0f)),
				t.TransformPoint(new Vector3(x0, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y0, 0f)),
			};
		}
	}
}

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	public string text = "";
	public int fontSize = 16;
	public Overflow overflowMethod;
	public int maxLineCount;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Material material;
}

public class UIPanel : UIRect
{
	public int depth;

	/// <summary>
	/// Centre (x, y) and size (z, w) of the clipped area in the panel's space. A zero size means
	/// no clipping.
	/// </summary>
	public Vector4 baseClipRegion;

	float mAlpha = 1f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	// Without clipping the panel is as large as the screen.
	public float width { get { return baseClipRegion.z > 0f ? baseClipRegion.z : Screen.width; } }
	public float height { get { return baseClipRegion.w > 0f ? baseClipRegion.w : Screen.height; } }

	/// <summary>
	/// True when some of the widget lies inside the clipped area, or the panel doesn't clip.
	/// </summary>
	public bool IsVisible(UIWidget w)
	{
		if (baseClipRegion.z <= 0f || baseClipRegion.w <= 0f)
		{
			return true;
		}
		Vector3 a = transform.InverseTransformPoint(w.worldCorners[0]);
		Vector3 b = transform.InverseTransformPoint(w.worldCorners[2]);
		float halfWidth = baseClipRegion.z * 0.5f;
		float halfHeight = baseClipRegion.w * 0.5f;
		return Mathf.Max(a.x, b.x) >= baseClipRegion.x - halfWidth && Mathf.Min(a.x, b.x) <= baseClipRegion.x + halfWidth
			&& Mathf.Max(a.y, b.y) >= baseClipRegion.y - halfHeight && Mathf.Min(a.y, b.y) <= baseClipRegion.y + halfHeight;
	}
}

public class UIRoot : MonoBehaviour
{
}

public class UIStretch : MonoBehaviour
{
	public enum Style
	{
		None,
		Horizontal,
		Vertical,
		Both,
	}

	public Style style;
	public Vector2 relativeSize = Vector2.one;
}

public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
}
