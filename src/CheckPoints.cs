/*
 * A checkpoint trigger: when a Player-tagged collider enters, it raises the parent container's
 * count, lets the container respond, then switches itself off so it counts only once.
 */
using UnityEngine;

public class CheckPoints : MonoBehaviour
{

    void Start()
    {

    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            //Increment Checkpost by 1
            transform.parent.GetComponent<CheckPointContainer>().currentCheckPoint += 1;
            //Activate Next Checkpoint
            transform.parent.GetComponent<CheckPointContainer>().countCheckPoints();
            //Deactivate Current Chekpoint
            gameObject.SetActive(false);
        }
    }
}
