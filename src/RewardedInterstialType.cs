/// <summary>
/// Declares one value, Revive, and no other.
/// </summary>
public enum RewardedInterstialType
{
    Revive
}
