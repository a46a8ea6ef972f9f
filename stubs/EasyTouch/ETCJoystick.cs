// Stand-in for the EasyTouch virtual joystick: the host holds it at an axis and releases it.
using UnityEngine;
using UnityEngine.Events;

public class ETCJoystick : MonoBehaviour
{
    public class OnMoveHandler : UnityEvent<Vector2>
    {
    }

    public OnMoveHandler onMove = new OnMoveHandler();
    public UnityEvent onMoveEnd = new UnityEvent();

    private bool held;
    private Vector2 axis;

    // Host side: onMove gets this axis in every Update while the joystick is enabled and held.
    public void Hold(Vector2 axis)
    {
        this.axis = axis;
        held = true;
    }

    // Host side: the finger lifts; onMoveEnd is called at once if it was held.
    public void Release()
    {
        if (held)
        {
            held = false;
            onMoveEnd.Invoke();
        }
    }

    private void Update()
    {
        if (enabled && held)
        {
            onMove.Invoke(axis);
        }
    }
}
