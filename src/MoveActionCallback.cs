/*
 * Base hook: Init once, then Step each tick until true; defaults finish at once.
 */
using UnityEngine;

public class MoveActionCallback : MonoBehaviour {
    public virtual void Init() { }

    public virtual bool Step(float dt) { return true; }
}
