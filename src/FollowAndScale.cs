/*
 * Once Fire is called, moves the object toward target every frame. It turns its heading by a
 * fraction of the remaining angle and moves along its own forward axis by a fraction of the
 * remaining distance. It also spins about that axis and eases its scale toward endScale.
 */
using UnityEngine;

public class FollowAndScale : MonoBehaviour {

    public Transform target;
    public float distancePercPerSecond;
    public float distanceError;
    public float orientationPercPerSecond;
    public float spinSpeed;
    public float scalePercPerSecond;
    public Vector3 endScale = new Vector3(1, 1, 1);

    public bool started;

    private float spinAngle;
    /// <summary>
    /// Heading without spin, kept separately so the accumulated spin never feeds into the turn
    /// toward the target.
    /// </summary>
    private Quaternion lastOrientation;

	// Use this for initialization
	void Start () {
        lastOrientation = transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {

        // do follow logic
        if (started)
        {
            var diff = target.transform.position - transform.position;
            // The step is proportional to distance, so the approach slows near the target: rate 2,
            // distance 10 and dt 0.05 give 1 unit.
            float distAmt = distancePercPerSecond * diff.magnitude * Time.deltaTime;
            // Moves along the current facing, not straight at the target; the rotation below does
            // the steering.
            var translationVector = transform.forward * distAmt;
            if (diff.magnitude > distanceError)
            {
                transform.position = transform.position + translationVector;
            }

            var targetOrientation = Quaternion.LookRotation(diff.normalized);
            var diffOrientation = Quaternion.Angle(lastOrientation, targetOrientation);
            // The degrees allowed per frame scale with the remaining angle, giving an easing turn
            // rather than a constant turn speed.
            var newOrientation = Quaternion.RotateTowards(lastOrientation, targetOrientation, orientationPercPerSecond * diffOrientation * Time.deltaTime);
            lastOrientation = newOrientation;

            spinAngle += spinSpeed * Time.deltaTime;
            // Spinning about local forward leaves transform.forward unchanged, so the spin never
            // alters the travel direction.
            var spinRot = Quaternion.AngleAxis(spinAngle, Vector3.forward);
            transform.rotation = newOrientation * spinRot;

            //do scale logic
            var diffScale = endScale - transform.localScale;
            float scaleAmt = Time.deltaTime * scalePercPerSecond;
            // Each frame closes a fraction of the remaining scale gap: going from 0 toward 1 at
            // rate 2 with dt 0.1 adds 0.2.
            var newScale = diffScale * scaleAmt;
            transform.localScale = transform.localScale + newScale;
        }
	}

    public void Fire()
    {
        started = true;
        // Resampled so steering starts from the rotation the object has at the moment it is fired.
        lastOrientation = transform.rotation;
    }
}
