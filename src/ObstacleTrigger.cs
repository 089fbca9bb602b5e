/*
 * Reacts to a collider entering this trigger when its name is Player.
 */
using UnityEngine;

public class ObstacleTrigger : MonoBehaviour
{
    public ZenleVia.Obstacle obstacle;
    public void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player")
        {
        }
    }
}
