// Stand-in for the motorbike asset's controller: it holds the input that it is given; no physics.
using UnityEngine;

public class BikeControl : MonoBehaviour
{
    public float accelFwd, accelBack, steerAmount;
    public bool brake;
    public override string ToString() => "BikeControl accelFwd " + accelFwd + " accelBack " + accelBack + " steer " + steerAmount + " brake " + brake;
}
