// Stand-in for the on-screen steering wheel plug-in: the player turns it to an angle.
using UnityEngine;

public class SteeringWheel : MonoBehaviour
{
    public float maximumSteeringAngle = 200;
    public float angle;

    public float GetClampedValue() => System.Math.Clamp(angle / maximumSteeringAngle, -1, 1);

    public override string ToString() => "SteeringWheel angle " + angle;
}
