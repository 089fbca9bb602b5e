using UnityEngine;

/// <summary>
/// Passes NGUI drag and press events on to optional delegates.
/// </summary>
public class SwipeGestureController : MonoBehaviour
{
    public System.Action<Vector2> dragDelegate;
    public System.Action<bool> pressDelegate;

    void OnDrag(Vector2 delta)
    {
        if (dragDelegate != null)
        {
            // The delta is made relative to the widget size; for example, a 50 px drag on a 200 px
            // wide widget gives 0.25.
            dragDelegate(new Vector2(delta.x / GetComponent<UIWidget>().width, delta.y / GetComponent<UIWidget>().height));
        }
    }

    // this is annoying because it gets called every time
    //  the mouse goes down, or the finger touches the screen
    void OnPress(bool isDown)
    {
        if (pressDelegate != null)
        {
            pressDelegate(isDown);
        }
    }
}
