/*
 * Keeps the object hovering at offset from the player, matching the player's height and depth
 * instantly while sliding horizontally toward it at a capped speed.
 */
using UnityEngine;

public class HomeOnPlayer : MonoBehaviour
{

    public float homeSpeed = 5f;
    public Vector3 offset = new Vector3(0, 3f, 0f);

    // Use this for initialization
    public void Start()
    {
        // Once detached, the parent's movement no longer carries it; it then starts directly at
        // the player plus offset.
        transform.parent = null;    //unCouple from jetpack
        transform.position = PlayerController.instance.transform.position + offset;
    }

    // Update is called once per frame
    public void Update()
    {
        if (PlayerController.instance != null)
        {
            Vector3 playerPos = PlayerController.instance.transform.position;
            Vector3 myPosAt3D = new Vector3(transform.position.x, playerPos.y, playerPos.z) + offset;

            float xDiff = playerPos.x - transform.position.x;
            float frameHomingMovement = homeSpeed * Time.deltaTime;
            // Snaps when the gap is within one frame's step, to avoid overshooting: speed 5 at dt
            // 0.02 gives 0.1, so a 0.05 gap snaps.
            if (Mathf.Abs(xDiff) <= frameHomingMovement)
            {
                myPosAt3D.x = playerPos.x;
            }
            else
            {
                myPosAt3D.x += frameHomingMovement * Mathf.Sign(xDiff);
            }

            transform.position = myPosAt3D;
        }
    }
}
