using UnityEngine;

/// <summary>
/// Add this to an NGUI UIWidget (e.g., UILabel) to slowly move the label horizontally.
/// The label's anchor is changed.
/// </summary>
[RequireComponent(typeof(UIWidget))]
public class UITweenAnchor : MonoBehaviour
{
	// Durations and total scrolls are tunable in Unity's editor,
	// that's why they are SerializedFields.
	[SerializeField] private float  _duration = 0;
	[SerializeField] private float  _relativeHorizontalScroll = 0;
    [SerializeField] private float  _relativeVerticalScroll = 0;

	private UIWidget         	_widget = null;             // this controller's widget
	private UIRect.AnchorPoint  _left = null;               // left anchor of _widget
	private UIRect.AnchorPoint 	_right = null;              // right anchor of _widget
    private UIRect.AnchorPoint 	_top = null;                // top anchor of _widget
    private UIRect.AnchorPoint  _bottom = null;             // bottom anchor of _widget

	private float  				_lerp = 0;               	// 0..1; tween percentage
	private float  				_horizontalFrom = 0;        // left edge of tween; (i.e., at _lerp == 0)
	private float  				_horizontalTo = 0;          // right edge of tween; (i.e., at _lerp == 1)
    private float               _verticalFrom = 0;          // top edge of tween; (i.e., at _lerp == 0)
    private float               _verticalTo = 0;            // bottom edge of tween; (i.e., at _lerp == 1)

    /// <summary>
    /// Centres the scroll range on the anchor's rest position. Example: a scroll of 0.4 gives from
    /// -0.2 to 0.2. Left goes from -0.2 to 0.2 and right from 0.8 to 1.2, so the widget's width
    /// stays the same.
    /// </summary>
    private void Awake()
	{
		_widget = GetComponent<UIWidget>();
    
        // Initialize horizontal animation.
        if ((_widget).isAnchoredHorizontally)
        {
    		_left = _widget.leftAnchor;
    		_right = _widget.rightAnchor;

		    _horizontalTo = _relativeHorizontalScroll / 2.0f;
		    _horizontalFrom = -_horizontalTo;

		    _left.relative = _horizontalFrom;
		    _right.relative = _horizontalFrom + 1.0f;
        }

        // Initialize vertical animation.
        if ((_widget).isAnchoredVertically)
        {
            _top = _widget.topAnchor;
		    _bottom = _widget.bottomAnchor;

            _verticalTo = _relativeVerticalScroll / 2.0f;
            _verticalFrom = -_verticalTo;

		    // Vertical uses the same centring: bottom runs from -half to +half, and top stays one
		    // full parent height above it.
		    _bottom.relative = _verticalFrom;
		    _top.relative = _verticalFrom + 1.0f;
        }
    }

	/// <summary>
	/// Each enable replays from the start. The tween runs once and does not loop.
	/// </summary>
	private void OnEnable()
	{
		// Reset animation variable on each restart.
		_lerp = 0; 
	}

	private void Update()
	{
		// This is called each frame.
		if (_lerp < 1)
		{
			// _duration must be positive: with zero, the division gives infinity and the tween
			// jumps to its end in one frame. _lerp may pass 1 on the last frame, and Mathf.Lerp
			// clamps it.
			_lerp += Time.deltaTime / _duration;

            // Horizontal animation.
            if (_widget.isAnchoredHorizontally)
            {
			    _left.relative = Mathf.Lerp(_horizontalFrom, _horizontalTo, _lerp);
			    _right.relative = Mathf.Lerp(_horizontalFrom + 1.0f, _horizontalTo + 1.0f, _lerp);
            }

            // Vertical animation.
            if (_widget.isAnchoredVertically)
            {
			    _bottom.relative = Mathf.Lerp(_verticalFrom, _verticalTo, _lerp);
			    _top.relative = Mathf.Lerp(_verticalFrom + 1.0f, _verticalTo + 1.0f, _lerp);
            }
		}
	}
}
