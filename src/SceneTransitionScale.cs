/*
 * Grows localScale from its value at prepare time by amount times t, e.g. (1,1,1) plus (1,1,1) at
 * t 0.5 gives 1.5 on each axis; EndTransition restores the original scale.
 */
using UnityEngine;

[AddComponentMenu("SceneTransitions/SmoothScale")]
public class SceneTransitionScale : SceneTransition
{
    public Vector3 amount = new Vector3(0, 0, 0);

    Vector3 original;

    public override void PrepareTransition()
    {
        original = gameObject.transform.localScale;
        base.PrepareTransition();
    }

    public override void EndTransition()
    {
        gameObject.transform.localScale = original;
        base.EndTransition();
    }


    public override void UpdateTransition(float t)
    {
        gameObject.transform.localScale = original + (amount * t);
    }
}
