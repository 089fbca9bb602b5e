/*
 * Rotates the object from its rotation at prepare time toward that rotation plus amount in Euler
 * degrees, slerping by t; e.g. amount (0,0,90) at t 0.5 turns it 45 degrees about z.
 */
using UnityEngine;

[AddComponentMenu("SceneTransitions/SmoothRotate")]
public class SceneTransitionRotate : SceneTransition
{
    public Vector3 amount = new Vector3(0, 0, 0);

    Quaternion destination;
    Quaternion original;

    public override void PrepareTransition()
    {
        destination = Quaternion.Euler(gameObject.transform.eulerAngles + amount);

        original = gameObject.transform.rotation;
        base.PrepareTransition();
    }



    public override void UpdateTransition(float t)
    {
        gameObject.transform.rotation = Quaternion.Slerp(original, destination, t);
    }
}
