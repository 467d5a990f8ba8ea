// Stand-ins for the touch driving controls and Standard Assets' SmoothFollow camera script (not
// served by any package registry). The host's "steer" command turns the wheel.
using UnityEngine;

public class SteeringWheel : MonoBehaviour
{
    public float turn;
    public float GetClampedValue() => Mathf.Clamp(turn, -1, 1);
    public override string ToString() => "SteeringWheel turn=" + GetClampedValue();
}

public class TouchDriveManager : MonoBehaviour { }

public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 10, height = 5;

    void LateUpdate()
    {
        if (!target) return;
        transform.position = target.position - target.forward * distance + Vector3.up * height;
        transform.LookAt(target);
    }

    public override string ToString() => "SmoothFollow target=" + (target ? target.name : "none");
}
