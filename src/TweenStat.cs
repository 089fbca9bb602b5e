/*
 * Extends TweenColor so that a UILabel, taken from this object if unset, also shows an integer
 * tweened from startVal to endVal through formatStr.
 */
using UnityEngine;

public class TweenStat : TweenColor
{
    public int startVal;
    public int endVal;
    public UILabel label;
    public string formatStr;
    private float prevFactor;
    
    protected override void Start()
    {
        if (label == null)
        {
            label = GetComponent<UILabel>();
        }
        base.Start();
    }
    
    protected override void OnUpdate(float factor, bool isFinished)
    {
        base.OnUpdate(factor, isFinished);
        if (label != null)
        {
            if (string.IsNullOrEmpty(formatStr))
            {
                formatStr = "{0}";
            }
            
            // If the factor has not risen since the last update, the label shows endVal;
            // otherwise, 0 to 200 at factor 0.333 gives (int)66.6 = 66.
            if (prevFactor < factor)
            {
                label.text = string.Format(formatStr, ((int)((startVal * (1 - factor)) + (endVal * factor))).ToString());
            }
            else
            {
                label.text = string.Format(formatStr, endVal.ToString());
            }
        }
        
        prevFactor = factor;
    }
    
    public override void SetEndToCurrentValue()
    {
        base.SetEndToCurrentValue();
        // -1 sits below any factor of 0 or more, so the next update interpolates.
        prevFactor = -1;
    }
    
    public override void SetStartToCurrentValue()
    {
        base.SetStartToCurrentValue();
        prevFactor = -1;
    }
}
