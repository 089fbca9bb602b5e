/*
 * Holds a position and rotation pair. The rotation can also be given as Euler angles in
 * rotationVec, which is turned into a quaternion the first time it is read.
 */
using UnityEngine;

[System.Serializable]
public class Place
{
    public Vector3 position;
    Quaternion rotation_;
    public Vector3 rotationVec;
	
	public Quaternion rotation
	{
		get
		{
			// For example, rotationVec (0, 90, 0) becomes a 90° turn about y. The vector is then
			// zeroed, so later reads return the cached quaternion.
			if(rotationVec != Vector3.zero)
			{
				rotation_ = Quaternion.Euler(rotationVec);
				rotationVec = Vector3.zero;
			}
			return rotation_;
		}
		set { rotation_ = value;  }
	}

    public Place()
    {
        position = Vector3.zero;
        rotation = Quaternion.identity;
    }

    public Place(Vector3 position_, Quaternion rotation_)
    {
        position = position_;
        rotation = rotation_;
    }

    public Place(Transform transform)
    {
        position = transform.position;
        rotation = transform.rotation;
    }

    public static Place operator +(Place a, Place b)
    {
        Place ret = new Place();
        ret.position = a.position + b.position;
        ret.rotation = a.rotation * b.rotation;

        return ret;
    }

    public static Place operator -(Place a, Place b)
    {
        Place ret = new Place();

        ret.position = a.position - b.position;

        Quaternion a_Rot = Quaternion.identity * a.rotation;
        Quaternion b_Rot = Quaternion.identity * b.rotation;

        // Position is a minus b, but rotation is inverse(a) times b, so the result is b's rotation
        // relative to a's.
        ret.rotation = Quaternion.Inverse(a_Rot) * b_Rot;

        return ret;
    }
}
