// Stand-in for the bicycle asset's input hub: it holds the input that it is given; no physics.
using UnityEngine;

public class controlHub : MonoBehaviour
{
    public float Horizontal, Vertical;
    public bool rearBrakeOn, reverse;
    public override string ToString() => "controlHub Horizontal " + Horizontal + " Vertical " + Vertical + " rearBrakeOn " + rearBrakeOn + " reverse " + reverse;
}
