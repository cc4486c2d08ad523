using UnityEngine;

/// <summary>
/// The menu's vehicle choice, a VehicleType value.
/// </summary>
public class ModeSelection : MonoBehaviour
{
    public static int vehicleType;
}
