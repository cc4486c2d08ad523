// Stand-in for the EVP car asset: the controller holds the input that it is given; no physics.
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        public float steerInput, throttleInput, handbrakeInput;
        public override string ToString() => "VehicleController steer " + steerInput + " throttle " + throttleInput + " handbrake " + handbrakeInput;
    }

    public class VehicleAudio : Behaviour { }
}
