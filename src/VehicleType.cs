/// <summary>
/// Values 0-2 that ModeSelection.vehicleType holds and that index per-vehicle arrays.
/// </summary>
public enum VehicleType
{
    Car = 0,
    Bike = 1,
    Bicycle = 2
}
