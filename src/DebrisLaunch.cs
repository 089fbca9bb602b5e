/*
 * Throws a set of child rigidbodies away from an impact point and can later put them back. Launch
 * records each piece's local pose the first time it runs. It then gives each piece an impulse
 * angled away from the source plus a random spin, and starts a coroutine that deactivates this
 * whole object after lifetime seconds. Reset zeroes the pieces' motion and restores the recorded
 * poses so the object can be launched again; before the first Launch it does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// This moves the car debris
public class DebrisLaunch : MonoBehaviour {

    public List<Transform> subObjects;  // Move these

    /// <summary>
    /// Angle ranges are in degrees. The int overload of Random.Range excludes its maximum, so the
    /// defaults give 10 to 24.
    /// </summary>
    public int leftAngleMin = 10;   // Don't let random angle toward car
    public int leftAngleMax = 25;
    public int rightAngleMin = 10;
    public int rightAngleMax = 25;
    public int upAngleMin = 10;
    public int upAngleMax = 25;
    public int velocityMagnitude = 35;
    public float lifetime = 3.0f;

    private bool launched = false;
    /// <summary>
    /// Local poses captured on the first Launch, indexed like subObjects and read back by Reset.
    /// </summary>
    private List<Vector3> subObjectPos = new List<Vector3>();
    private List<Quaternion> subObjectRot = new List<Quaternion>();

    public void Launch(Transform source)
    {
        launched = true;
        for (int subObjectIdx = 0; subObjectIdx < subObjects.Count; ++subObjectIdx)
        {
            Transform subObject = subObjects[subObjectIdx];
            // Entries are added only while the list is shorter than the index, so later launches
            // keep the first recorded pose.
            if (subObjectPos.Count == subObjectIdx)
            {
                subObjectPos.Add(subObject.localPosition);
                subObjectRot.Add(subObject.localRotation);
            }

            Vector3 vel = Vector3.forward;
            // Launch away from the collision
            if (subObject.position.x > source.position.x)
            {
                int angle = UnityEngine.Random.Range(rightAngleMin, rightAngleMax);
                vel = Quaternion.Euler(0, angle, 0) * vel;
            }
            else
            {
                int angle = UnityEngine.Random.Range(leftAngleMin, leftAngleMax);
                vel = Quaternion.Euler(0, -angle, 0) * vel;
            }
            int upAngle = UnityEngine.Random.Range(upAngleMin, upAngleMax);
            // A negative rotation about x tilts the forward vector upward. The vector stays unit
            // length, so after scaling by 35 the impulse magnitude is 35 whatever the angles.
            vel = Quaternion.Euler(-upAngle, 0, 0) * vel;
            
            vel *= velocityMagnitude;

            subObject.rigidbody.AddForce(vel, ForceMode.Impulse);

            float maxRandomForce = 5000.0f;
            Vector3 randTorque = UnityEngine.Random.insideUnitSphere * maxRandomForce;
            subObject.rigidbody.AddTorque(randTorque);
        }

        StartCoroutine(this.DestroyCarCoroutine());
    }

    IEnumerator DestroyCarCoroutine()
    {
        yield return new WaitForSeconds(lifetime);
        gameObject.SetActive(false);
    }

    public void Reset()
    {
        // The pose lists are empty until Launch fills them, so indexing them earlier would fail.
        if (launched)
        {
            for (int objectIdx = 0; objectIdx < subObjects.Count; ++objectIdx)
            {
                if (subObjects[objectIdx].rigidbody != null)
                {
                    subObjects[objectIdx].rigidbody.velocity = Vector3.zero;
                    subObjects[objectIdx].rigidbody.angularVelocity = Vector3.zero;
                }

                subObjects[objectIdx].localPosition = subObjectPos[objectIdx];
                subObjects[objectIdx].localRotation = subObjectRot[objectIdx];
            }
        }
    }
}
