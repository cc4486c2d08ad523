using UnityEngine;

/// <summary>
/// The menu's level choice, 0-9.
/// </summary>
public class LevelSelection : MonoBehaviour
{
    public static int level_num;
}
