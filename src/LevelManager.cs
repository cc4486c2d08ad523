/*
 * In Awake, activates only the child whose index equals the selected level number and hides every
 * other child.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{

    void Awake()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (i == LevelSelection.level_num)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}
