/*
 * Offsets localPosition from its value at prepare time by amount times t, reaching the full offset
 * at t of 1.
 */
using UnityEngine;

[AddComponentMenu("SceneTransitions/SmoothTranslate")]
public class SceneTransitionTranslate : SceneTransition
{
    public Vector3 amount = new Vector3 (0, 0, 0);

    Vector3 original;

    public override void PrepareTransition()
    {
        original = gameObject.transform.localPosition;
        base.PrepareTransition();
    }

    public override void UpdateTransition(float t)
    {
        gameObject.transform.localPosition = original + (amount * t);
    }
}
