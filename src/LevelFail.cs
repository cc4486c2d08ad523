/*
 * Trigger volume that reports a failed run to the GameManager whenever an object tagged Player
 * enters it; the manager is looked up by tag in Start.
 */
using UnityEngine;

public class LevelFail : MonoBehaviour
{
	GameManager game_manager;

	void Start ()
	{
		game_manager = GameObject.FindWithTag ("GameManager").GetComponent<GameManager>();
	}

	void OnTriggerEnter (Collider col)
	{
        if (col.CompareTag ("Player"))
        {
            Debug.Log("Fail Call");
            game_manager.LevelFail();
		}
	}

    void disableColliders()
    {
        for (int i = 0; i < transform.root.childCount; i++)
        {
            transform.root.GetChild(i).GetComponent<MeshCollider>().enabled = false;
        }
    }
		
}
